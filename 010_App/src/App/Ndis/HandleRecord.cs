namespace App.Ndis
{
    /// <summary>
    /// The 12-byte header of a ServiceTableEntry: three uint fields.
    /// </summary>
    internal struct HandleRecord
    {
        private uint size;

        private uint type;

        private uint flags;
    }
}
