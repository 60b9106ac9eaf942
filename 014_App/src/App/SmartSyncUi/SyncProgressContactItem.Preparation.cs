namespace App.SmartSyncUi
{
    using B;

    internal partial class SyncProgressContactItem
    {
        /// <summary>
        /// Compares the PIM folder with the phone's contacts, as the calendar items do: nothing to
        /// do when both are empty or nothing differs, out of bound when a side cannot hold its new
        /// contacts.
        /// </summary>
        protected override bool PrepareSynchronization()
        {
            TraceLog.Debug("SyncProgressContactItem.PrepareSynchronization [begin]");
            if (this.contactRepository.GetItems().Length == 0 && this.secondRepository.GetItems().Length == 0)
            {
                this.status = SyncStatus.Empty;
                this.ProgressInformation(new NoChangeMessage(this));
                return false;
            }
            this.synchronizer = new ContactSynchronizer(this.FirstRepositoryName, this.contactRepository, this.SecondRepositoryName, this.secondRepository, (ContactSettings)this.settings);
            if (this.contactRepository.GetMaxCount() < this.contactRepository.GetItems().Length + this.synchronizer.FirstToCreate - this.synchronizer.FirstToDelete)
            {
                this.status = SyncStatus.OutOfBound;
                this.ProgressInformation(new OutOfBoundMessage(this.synchronizer.FirstToCreate - this.synchronizer.FirstToDelete, this.contactRepository.GetItems().Length, this.contactRepository.GetMaxCount(), this, this.FirstRepositoryName));
                return false;
            }
            if (this.secondRepository.GetMaxCount() < this.secondRepository.GetItems().Length + this.synchronizer.SecondToCreate - this.synchronizer.SecondToDelete)
            {
                this.status = SyncStatus.OutOfBound;
                this.ProgressInformation(new OutOfBoundMessage(this.synchronizer.SecondToCreate - this.synchronizer.SecondToDelete, this.secondRepository.GetItems().Length, this.secondRepository.GetMaxCount(), this, this.SecondRepositoryName));
                return false;
            }
            if (this.synchronizer.FirstToCreate + this.synchronizer.FirstToDelete + this.synchronizer.FirstToModify == 0 && this.synchronizer.SecondToCreate + this.synchronizer.SecondToDelete + this.synchronizer.SecondToModify == 0)
            {
                this.status = SyncStatus.NoChange;
                this.ProgressInformation(new NoChangeMessage(this));
                return false;
            }
            this.synchronizer.BuildChangeList();
            TraceLog.Debug("SyncProgressContactItem.PrepareSynchronization [done]");
            return true;
        }
    }
}
