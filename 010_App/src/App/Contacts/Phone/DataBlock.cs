namespace App.Contacts.Phone {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Size fixes the block at 148 bytes. The four words and CharCount fill bytes 0 to 19, which
    /// leaves 128 bytes from offset 20.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Size=148)]
    public struct DataBlock {
        
        public int FirstWord;
        
        public int SecondWord;
        
        public int ThirdWord;
        
        public int FourthWord;
        
        public int CharCount;
        
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=64, ArraySubType=System.Runtime.InteropServices.UnmanagedType.U2)]
        public char[] CharBuffer;
    }
}
