namespace App.Device
{
    /// <summary>
    /// Stand-in for the Windows audio mixer (winmm mixer controls of the wave output line). This
    /// host has no such mixer: Available is false, and the players then keep their own volume.
    /// Volume and Mute keep the values they are given.
    /// </summary>
    public class AudioMixer
    {
        /// <summary>
        /// The mixer controls that the players follow.
        /// </summary>
        public enum MixerProperty
        {
            VOLUME,
            MUTE
        }

        private int volume;
        private bool mute;

        public bool Available
        {
            get { return false; }
        }

        /// <summary>
        /// Volume from 0 to 100.
        /// </summary>
        public int Volume
        {
            get { return volume; }
            set { volume = value; }
        }

        public bool Mute
        {
            get { return mute; }
            set { mute = value; }
        }

        /// <summary>
        /// The id that the mixer's change notifications carry for a control.
        /// </summary>
        public uint GetControlId(MixerProperty iProperty)
        {
            return (uint)iProperty;
        }

        public void Close()
        {
        }
    }
}
