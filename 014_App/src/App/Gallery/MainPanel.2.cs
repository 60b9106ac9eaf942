using System;

namespace App.Gallery
{
    public partial class DroppedFilesEventArgs
    {
        private Connections.Repository repository;

        /// <summary>
        /// The event files iEvents dropped on the folder iRepository.
        /// </summary>
        public DroppedFilesEventArgs(String[] iEvents, Connections.Repository iRepository)
        {
            this.events = iEvents;
            this.repository = iRepository;
        }

        /// <summary>
        /// The folder the files were dropped on.
        /// </summary>
        public Connections.Repository Repository
        {
            get { return repository; }
        }
    }
}
