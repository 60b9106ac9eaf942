namespace App.Connectivity {
    /// <summary>
    /// Three uint fields (size, rule count, rules pointer), the access rule set of the protected
    /// storage (PST_ACCESSRULESET) as IProtectedStorage passes it.
    /// </summary>
    internal struct UIntTriple {

        private uint size;

        private uint count;

        private uint rules;
    }
}
