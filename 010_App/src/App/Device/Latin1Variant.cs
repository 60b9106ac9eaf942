namespace App.Device
{
    using App.Contacts2;

    /// <summary>
    /// Byte-wise encoding variant.
    /// </summary>
    internal class Latin1Variant : Latin1Encoding
    {
        /// <summary>
        /// This adds no behaviour to Latin1Encoding.
        /// </summary>
        public Latin1Variant()
        {
        }
    }
}
