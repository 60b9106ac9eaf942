namespace App.Device {
    
    
    public interface IPhoneIdResolver {
        /// <summary>
        /// Takes and returns an id as a string; what happens with unknown ids is left to
        /// implementers.
        /// </summary>
        string ResolveId(string iId);
    }
}
