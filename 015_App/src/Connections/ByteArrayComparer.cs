namespace Connections
{
    /// <summary>
    /// Compares byte arrays by content. Null and empty arrays are equal.
    /// </summary>
    public class ByteArrayComparer
    {
        public static bool AreEqual(byte[] a, byte[] b)
        {
            int la = a == null ? 0 : a.Length;
            int lb = b == null ? 0 : b.Length;
            if (la != lb)
            {
                return false;
            }
            for (int i = 0; i < la; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }
            return true;
        }

        public static bool A(byte[] a, byte[] b)
        {
            return AreEqual(a, b);
        }
    }
}
