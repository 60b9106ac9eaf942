namespace App.Contacts.Phone {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Size fixes the block at 148 bytes. The four words and CharCount fill bytes 0 to 19, which
    /// leaves 128 bytes from offset 20.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Explicit, Size=148)]
    public struct DataBlock {
        
        [System.Runtime.InteropServices.FieldOffsetAttribute(0)]
        public int FirstWord;
        
        [System.Runtime.InteropServices.FieldOffsetAttribute(4)]
        public int SecondWord;
        
        [System.Runtime.InteropServices.FieldOffsetAttribute(8)]
        public int ThirdWord;
        
        [System.Runtime.InteropServices.FieldOffsetAttribute(12)]
        public int FourthWord;
        
        [System.Runtime.InteropServices.FieldOffsetAttribute(16)]
        public int CharCount;
        
        [System.Runtime.InteropServices.FieldOffsetAttribute(20)]
        public char[] CharBuffer;
    }
}
