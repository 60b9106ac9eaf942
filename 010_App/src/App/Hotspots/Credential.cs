/*
 * Holds five public string fields; HasIdentifier and IsIdentifierEmpty are exact opposites, and
 * both treat a null Identifier the same as an empty one.
 */
namespace App.Hotspots
{
    class Credential
    {
        public string Identifier;
        public string Alias;
        public string Label;
        public string Location;
        public string Source;

        public bool HasIdentifier()
        {
            return this.Identifier != null && this.Identifier != "";
        }

        public bool IsIdentifierEmpty()
        {
            return this.Identifier == null || this.Identifier == "";
        }
    }
}
