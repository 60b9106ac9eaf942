/*
 * Runs the contact side of a two-repository sync by overriding the base item's hooks with a
 * ContactSynchronizer. The constructor fixes the kind to Contacts and sets a status when the
 * settings are disabled or unsupported. UpdateFirst and UpdateSecond send a begin message, attach
 * ReportProgress, report zero of the pending operations and apply the changes. They then detach,
 * send an end message and throw if errors were recorded for that repository. OnSyncFinished and
 * Abort tolerate a missing synchronizer, while the update methods expect one to be set.
 */
namespace App.SmartSyncUi
{
    using System;
    using App.Logging;
    using B;

    using App.CallLists;
    internal partial class SyncProgressContactItem : global::SyncItem
    {
        /// <summary>
        /// Null until assigned; the update methods use it directly without a null check.
        /// </summary>
        private ContactSynchronizer synchronizer;

        /// <summary>
        /// The kind is always Contacts; because NotSupported is set after NotEnabled, it wins when
        /// both flags are false.
        /// </summary>
        public SyncProgressContactItem(PhoneBase iPhone, IEraseAleaSettings iItem) : 
			base(iPhone, ItemKind.Contacts, iItem)
        {
            if (!this.settings.Enabled)
            {
                this.status = SyncStatus.NotEnabled;
            }
            if (!this.settings.Supported)
            {
                this.status = SyncStatus.NotSupported;
            }
        }

        /// <summary>
        /// Completes only when the base reports success, preferring portalContactSync over the
        /// local synchronizer so that only one Complete runs.
        /// </summary>
        public override bool OnSyncFinished()
        {
            bool flag = base.OnSyncFinished();
            if (flag)
            {
                if (this.portalContactSync != null)
                {
                    this.portalContactSync.Complete();
                }
                else if (this.synchronizer != null)
                {
                    this.synchronizer.Complete();
                }
            }
            return flag;
        }

        /// <summary>
        /// Passes contactRepository, its display label and the erase flag unchanged to
        /// SyncRepository.
        /// </summary>
        protected override bool SyncFirstRepository(bool bEraseAlea)
        {
            return this.SyncRepository(this.contactRepository, this.FirstRepositoryName, bEraseAlea);
        }

        protected override bool UpdateFirst()
        {
            this.ProgressInformation(new BeginUpdateMessage(this, this.FirstRepositoryName));
            // The handler is attached for this update only; the finally block removes it whether
            // the update succeeds or throws.
            this.synchronizer.Progress += new ContactSynchronizer.ProgressHandler(this.ReportProgress);
            try
            {
                this.ReportProgress(0, this.synchronizer.FirstOps.Count);
                this.synchronizer.UpdateFirst();
            }
            catch (Exception)
            {
                // Logs the failure and rethrows the original exception; the finally block still
                // detaches the handler and sends the end message.
                TraceLog.Info("SyncProgressContactItem.UpdateFirst NAME[" + this.FirstRepositoryName + "] FAILED");
                throw;
            }
            finally
            {
                this.synchronizer.Progress -= new ContactSynchronizer.ProgressHandler(this.ReportProgress);
                this.ProgressInformation(new EndUpdateMessage(this, this.FirstRepositoryName));
                // Errors recorded on the first repository raise an exception even after a normal
                // UpdateFirst, so a true return means the update ran with none recorded.
                if (this.synchronizer.FirstRepErrors.Count > 0)
                {
                    throw new Exception();
                }
            }
            return true;
        }

        protected override bool UpdateSecond()
        {
            this.ProgressInformation(new BeginUpdateMessage(this, this.SecondRepositoryName));
            this.synchronizer.Progress += new ContactSynchronizer.ProgressHandler(this.ReportProgress);
            try
            {
                this.ReportProgress(0, this.synchronizer.SecondOps.Count);
                this.synchronizer.UpdateSecond();
            }
            catch (Exception)
            {
                TraceLog.Info("SyncProgressContactItem.UpdateSecond NAME[" + this.SecondRepositoryName + "] FAILED");
                throw;
            }
            finally
            {
                this.synchronizer.Progress -= new ContactSynchronizer.ProgressHandler(this.ReportProgress);
                this.ProgressInformation(new EndUpdateMessage(this, this.SecondRepositoryName));
                // The same rule applies to the second repository's error list.
                if (this.synchronizer.SecondRepErrors.Count > 0)
                {
                    throw new Exception();
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true in every case, including when no synchronizer exists yet.
        /// </summary>
        protected override bool Abort()
        {
            if (this.synchronizer != null)
            {
                this.synchronizer.Abort();
            }
            return true;
        }

        public ContactSynchronizer Sync
        {
            get
            {
                return this.synchronizer;
            }
        }

        /// <summary>
        /// Builds a localized label keyed only by the settings' Phonebook, followed by the contact
        /// repository's name; unlike the calendar label it has no kind switch.
        /// </summary>
        public string FirstRepositoryName
        {
            get
            {
                return (Localizer2.Localizer.Translate("LB_ADDRESSBOOK_" + this.settings.Phonebook) + " - " + this.contactRepository.GetName());
            }
        }
    }
}
