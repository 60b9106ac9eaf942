/*
 * Gives reference-counted access to a phone's property channel. Acquire opens a channel from the
 * phone's ChannelProvider on the first call and counts nested calls; Release closes it when the
 * count returns to zero. GetProperty and SetProperty wrap a single driver call in Acquire and
 * Release with finally, so a caller holding an outer Acquire keeps one channel open across several
 * reads or writes. HasProperty, IsPropertySupported and GetPropertyNames ask the driver directly
 * without a channel, and report false or null when the phone is disconnected.
 */
using k;
using M;
using p;
using q;
using O;
using g;
using App.CallLists;

namespace App.Printing
{
    /// <summary>
    /// Classe gérant les propriétés de l'iPhone sur le PC
    /// </summary>
    public class DevicePropertyAccessor
    {
        private PhoneBase phone;
        /// <summary>
        /// Number of Acquire calls not yet matched by Release; the channel is open only while this
        /// is above zero.
        /// </summary>
        private int usageCount = 0;
        /// <summary>
        /// Holds a value only while usageCount is above zero; it is reset to null after the last
        /// Release.
        /// </summary>
        private ChannelHandle channelHandle;

        public DevicePropertyAccessor(PhoneBase iPhone)
        {
            phone = iPhone;
        }

        public void Acquire()
        {
            // Comptage du nombre de fois ou getProperty est appelée
            if (usageCount == 0)
            {
                // vérifie que le channelProvider est non null
                if (phone.ChannelProvider == null || !phone.IsConnected)
                {
                    // Thrown before the counter is incremented, so a failed Acquire leaves the
                    // count at zero and must not be followed by Release.
                    throw new NotConnectedException();
                }

                // alloue un handle du channel que je vais utiliser dans Getpropertyvalue
                channelHandle = phone.ChannelProvider.OpenChannel(SessionHandler.ChannelUsageType.PropertyManager, "property manager");

                if (channelHandle == null)
                {
                    // As above, the count stays at zero, so the next Acquire tries to open a
                    // channel again.
                    throw new ChannelOpenException(ErrorCode.IPHONECONNECT_E_HANDLE);
                }
            }

            // increment le compteur
            usageCount++;
        }

        public void Release()
        {
            // décrimente le compteur
            usageCount--;

            // si on a appelé Acquire autant de fois que Release
            if (usageCount == 0)
            {
                // For example, Acquire, Acquire, Release, Release counts 1, 2, 1, 0, and only the
                // second Release closes the channel, so every Release must match a successful
                // Acquire.
                phone.ChannelProvider.CloseChannel(channelHandle);
                channelHandle = null;
            }
        }

        public bool HasProperty(string iPropName)
        {
            DeviceDriver driver = phone.Driver;

            if (driver == null || !phone.IsConnected)
            {
                // A missing driver or a disconnected phone is reported as false rather than
                // thrown, unlike GetProperty.
                return false;
            }

            return driver.HasProperty(iPropName);
        }

        public bool IsPropertySupported(string iPropName)
        {
            DeviceDriver driver = phone.Driver;

            if (driver == null || !phone.IsConnected)
            {
                return false;
            }
            return driver.IsPropertySupported(iPropName);
        }

        public object GetProperty(string iPropName)
        {
            this.Acquire();

            object returnValue;
            try
            {
                // If the caller already holds an Acquire, this reuses that open handle instead of
                // opening a second channel.
                returnValue = phone.Driver.GetProperty(channelHandle, iPropName);
            }
            finally
            {
                // Running in finally restores the count even when the driver throws, so a failed
                // read does not leave the channel open.
                this.Release();
            }

            return returnValue;
        }

        public void SetProperty(string iPropName, object iPropValue)
        {
            this.Acquire();

            try
            {
                phone.Driver.SetProperty(channelHandle, iPropName, iPropValue);
            }
            finally
            {
                this.Release();
            }
        }

        public string[] GetPropertyNames()
        {
            DeviceDriver driver = phone.Driver;

            if (driver == null || !phone.IsConnected)
            {
                // Callers get null, not an empty array, when disconnected, and must check for it.
                return null;
            }
            return phone.Driver.GetPropertyNames();
        }
    }
}
