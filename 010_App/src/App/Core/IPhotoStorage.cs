using System.Collections;
using App.Contacts2;

namespace CiscoVpn
{
    /// <summary>
    /// The photos of a phone: listed, read one by one, and a call in progress cancelled.
    /// </summary>
    public interface IPhotoStorage
    {
        void ListPhotos(Channel iChannel, ArrayList oPhotos);

        byte[] ReadPhoto(Channel iChannel, string iId);

        /// <summary>
        /// Aborts the list or read in progress, from any thread.
        /// </summary>
        void Cancel();

        Channel CurrentChannel
        {
            get;
        }
    }
}
