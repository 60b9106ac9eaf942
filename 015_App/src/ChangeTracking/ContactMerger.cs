/*
 * Finds groups of duplicate contacts in a Repository, plans a merge for each group, and later
 * applies that plan as one batch. MergeDuplicates groups each contact with every remaining contact
 * that IsDuplicateOf matches. It builds a temporary merged contact and asks a FullMerge
 * subscriber, or SelectMatchingContacts when there is none, which group members to delete. The
 * result is kept as three pending sets: deletions, changed bytes and new serialized contacts.
 * CommitChanges turns those sets into repository operations and reports progress through Progress,
 * and HasDuplicates reuses the grouping only to answer yes or no.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using App.CallHistory;
using Configuration;

namespace ChangeTracking
{
  public class ContactMerger
  {
    #region Events

    private MergeHandler fullMergeHandler;
    /// <summary>
    /// Raised once per duplicate group during MergeDuplicates; while any subscriber is attached it
    /// replaces SelectMatchingContacts as the decision of which group members to delete.
    /// </summary>
    public event MergeHandler FullMerge
    {
      add
      {
        lock (this)
        {
          fullMergeHandler += value;
        }
      }
      remove
      {
        lock (this)
        {
          fullMergeHandler -= value;
        }
      }
    }

    /// <summary>
    /// iContacts has the merged contact at index 0 when iContainsMerged is true, and the heaviest
    /// original there otherwise. iHasConflict is the OR of the flags IsDuplicateOf reported for the
    /// group. A null oDeleted means nothing from the group is deleted.
    /// </summary>
    public delegate void MergeHandler(ContactMerger iMerger, Contact[] iContacts, bool iContainsMerged, bool iHasConflict, out Contact[] oDeleted);

    private ProgressHandler progressHandler;
    public event ProgressHandler Progress
    {
      add
      {
        lock (this)
        {
          progressHandler += value;
        }
      }
      remove
      {
        lock (this)
        {
          progressHandler -= value;
        }
      }
    }

    /// <summary>
    /// iMin is the position of the operation in the current operation list and iMax is that list's
    /// length.
    /// </summary>
    public delegate void ProgressHandler(int iMin, int iMax, string iContactName);

    #endregion

    #region Private members

    private Repository repository;
    private bool canceled;
    private int operationCount;
    private List<Repository.RepositoryOperation> operations;

    #endregion

    public ContactMerger(Repository iRepository)
    {
      repository = iRepository;
    }

    #region Properties

    public bool Canceled
    {
      get
      {
        lock (this)
        {
          return canceled;
        }
      }
    }


    /// <summary>
    /// Pending plan filled by MergeDuplicates and consumed by CommitChanges; toModify maps a
    /// contact to the bytes it should take, and toAdd holds whole serialized new contacts.
    /// </summary>
    private List<Contact> toDelete = new List<Contact>();
    private List<byte[]> toAdd = new List<byte[]>();
    private Dictionary<Contact, byte[]> toModify = new Dictionary<Contact, byte[]>();

    /// <summary>
    /// Deletes every group member except index 0, so with a merged contact present all originals
    /// go. It assumes at least one contact, which MergeDuplicates guarantees because it only calls
    /// a handler for groups of two or more.
    /// </summary>
    public void CollectDeletedExceptFirst(ContactMerger iMerger, Contact[] iContacts, bool iContainsMerged, bool iHasConflict, out Contact[] oDeleted)
    {
      oDeleted = new Contact[iContacts.Length - 1];
      for (int ix = 1; ix < iContacts.Length; ix++)
      {
        oDeleted[ix - 1] = iContacts[ix];
      }
    }

    /// <summary>
    /// Selects only the merged contact for deletion. MergeDuplicates then drops it from the
    /// deletions instead of adding it, so no merged contact is created.
    /// </summary>
    public void SelectFirstIfMerged(ContactMerger iMerger, Contact[] iContacts, bool iContainsMerged, bool iHasConflict, out Contact[] oDeleted)
    {
      if (iContainsMerged)
      {
        oDeleted = new Contact[] { iContacts[0] };
      }
      else
      {
        oDeleted = null;
      }
    }

    /// <summary>
    /// Deletes each member whose data the first contact already includes; for example, a merged
    /// contact at index 0 that includes both originals removes both of them.
    /// </summary>
    public void SelectMatchingContacts(ContactMerger iMerger, Contact[] iContacts, bool iContainsMerged, bool iHasConflict, out Contact[] oDeleted)
    {
      List<Contact> lL = new List<Contact>();
      for (int k = 1; k < iContacts.Length; k++)
      {
        if (iContacts[0].Includes(iContacts[k]))
        {
          lL.Add(iContacts[k]);
        }
      }
      oDeleted = lL.ToArray();
    }

    /// <summary>
    /// The flag is polled between groups by MergeDuplicates and HasDuplicates, and is checked after
    /// execution in CommitChanges.
    /// </summary>
    public void Cancel()
    {
      canceled = true;
      if (repository != null)
      {
        repository.Refresh();
      }
    }

    /// <summary>
    /// Starts from an empty plan each time, so calling it twice does not accumulate work.
    /// </summary>
    public void MergeDuplicates()
    {
      toDelete.Clear();
      toModify.Clear();
      toAdd.Clear();

      canceled = false;
      List<Contact> lF = new List<Contact>();
      lF.AddRange(repository.Contacts);
      while (!canceled && lF.Count > 0)
      {
        List<Contact> lG = new List<Contact>();
        lG.Add(lF[0]);
        lF.RemoveAt(0);
        bool lO = false;
        // Walks backwards so that RemoveAt does not shift the indexes still to be visited.
        for (int i = lF.Count - 1; i >= 0; i--)
        {
          bool lL;
          if (lG[0].IsDuplicateOf(lF[i], out lL))
          {
            lG.Add(lF[i]);
            lF.RemoveAt(i);
            lO |= lL;
          }
        }

        if (lG.Count > 1)
        {
          // Drops members whose data another member already includes. When two members include
          // each other, the first is nulled, and the second then skips it as a null partner and
          // survives. For example, [A, A'] leaves [A'].
          int lD = 0;
          for (int i = 0; i < lG.Count; i++)
          {
            for (int j = 0; j < lG.Count; j++)
            {
              if (i != j && lG[j] != null && lG[i] != null
                && lG[j].Includes(lG[i])
              )
              {
                toDelete.Add(lG[i]);
                lG[i] = null;
                lD++;
                break;
              }
            }
          }

          for (int i = 0; i < lD; i++)
          {
            lG.Remove(null);
          }
        }

        if (lG.Count > 1)
        {
          // One pass that swaps whenever a heavier member appears moves the maximum to index 0.
          // For example, weights [2,5,3] become [5,2,3].
          for (int i = 1; i < lG.Count; i++)
          {
            if (lG[0].Weight < lG[i].Weight)
            {
              Contact lP = lG[0];
              lG[0] = lG[i];
              lG[i] = lP;

            }
          }

          // The merged contact is created in the repository only as a scratch object and is always
          // deleted at the end of the group. Its content is kept as bytes in toAdd if it survives.
          Contact iCardMerged = repository.CreateContact();
          if (iCardMerged != null)
          {
            for (int i = 0; i < lG.Count; i++)
            {
              iCardMerged.MergeFrom(lG[i]);
            }
            iCardMerged.ApplyCapabilities(repository.Caps);

            // When some member already includes the merged result, merging adds nothing, so the
            // merged contact is discarded.
            for (int k = 0; k < lG.Count; k++)
            {
              if (lG[k].Includes(iCardMerged))
              {
                repository.DeleteContact(iCardMerged);
                iCardMerged = null;
                break;
              }
            }
          }

          // Snapshots each member before the handler runs, so that edits the handler makes can be
          // detected and rolled back afterwards.
          List<byte[]> lD1 = new List<byte[]>();
          for (int i = 0; i < lG.Count; i++)
          {
            lD1.Add(lG[i].SerializedValue);
          }

          if (iCardMerged != null)
          {
            lG.Insert(0, iCardMerged);
          }

          Contact[] lD2;
          if (fullMergeHandler == null)
          {
            this.SelectMatchingContacts(this, lG.ToArray(), iCardMerged != null, lO, out lD2);
          }
          else
          {
            fullMergeHandler(this, lG.ToArray(), iCardMerged != null, lO, out lD2);
          }

          if (canceled == false)
          {
            if (lD2 != null)
            {
              toDelete.AddRange(lD2);
            }

            // Skips the merged contact at index 0. For example, with lG = [M, A, B], i = 1 maps to
            // lD1[0].
            int ld = iCardMerged == null ? 0 : 1;
            for (int i = ld; i < lG.Count; i++)
            {
              // Deleted members are restored to their snapshot so that no in-memory edits linger
              // on them.
              if (toDelete.Contains(lG[i]))//se l'item è da eliminare, ovviamente non si ha bisogno di aggiornare l'item
              {
                lG[i].Deserialize(new MemoryStream(lD1[i - ld]));
              }
              else
              {
                byte[] lD3 = lG[i].SerializedValue;
                if (!Connections.ByteArrayComparer.AreEqual(lD1[i - ld], lD3))
                {
                  // Restores the in-memory contact and keeps the changed bytes, which
                  // CommitChanges later applies.
                  lG[i].Deserialize(new MemoryStream(lD1[i - ld]));
                  toModify.Add(lG[i], lD3);
                }
              }
            }

            // The merged contact does not exist in the repository yet, so deleting it means not
            // adding it.
            if (iCardMerged != null)
            {
              if (toDelete.IndexOf(iCardMerged) >= 0)
              {
                toDelete.Remove(iCardMerged);
              }
              else
              {
                toAdd.Add(iCardMerged.SerializedValue);
              }
            }
          }

          if (iCardMerged != null)
          {
            repository.DeleteContact(iCardMerged);
          }
        }
      }

      // A canceled pass leaves no partial plan behind.
      if (canceled)
      {
        toDelete.Clear();
        toModify.Clear();
        toAdd.Clear();
      }
    }

    public int ToBeDeleted
    {
      get
      {
        return toDelete.Count;
      }
    }

    public int ToBeModified
    {
      get
      {
        return toModify.Count;
      }
    }

    public int ToBeAdded
    {
      get
      {
        return toAdd.Count;
      }
    }

    /// <summary>
    /// Reports the position of every operation whose contact has the same MeId as the current one.
    /// The search is linear in the number of operations.
    /// </summary>
    private void OnOperationProgress(Repository.RepositoryOperation iOperation, int iVal, int iMax)
    {
      if (progressHandler != null)
      {
        int lIndex = 0;
        foreach (Repository.RepositoryOperation iOp in operations)
        {
          if (iOp.Contact.MeId == iOperation.Contact.MeId)
          {
            progressHandler(lIndex, operations.Count, iOperation.Contact.FullName);
          }
          lIndex++;
        }
      }
    }

    public void CommitChanges()
    {
      // EndBatch runs in the finally block, so the batch is closed even when an operation error is
      // rethrown.
      repository.BeginBatch();
      try
      {
        operationCount = toModify.Count + toDelete.Count + toAdd.Count;

        // Builds the list in a fixed order: modifications first, then additions, then deletions.
        // Both modifications and additions are applied as UpdateOperation after the stored bytes
        // are loaded and the capabilities reapplied.
        operations = new List<Repository.RepositoryOperation>();
        foreach (Contact iCard in toModify.Keys)
        {
          iCard.Deserialize(new MemoryStream(toModify[iCard]));
          iCard.ApplyCapabilities(repository.Caps);
          operations.Add(new Repository.UpdateOperation(iCard));
        }

        foreach (byte[] lI in toAdd)
        {
          Contact iCard;
          iCard = repository.CreateContact();
          iCard.Deserialize(new MemoryStream(lI));
          iCard.ApplyCapabilities(repository.Caps);
          operations.Add(new Repository.UpdateOperation(iCard));
        }

        foreach (Contact iCard in toDelete)
        {
          operations.Add(new Repository.DeleteOperation(iCard));
        }

        repository.ExecuteOperations(operations.ToArray(), new Repository.OperationProgressHandler(this.OnOperationProgress));

        // After all operations have run, only the first recorded error is thrown.
        foreach (Repository.RepositoryOperation iOp in operations)
        {
          if (iOp.Error != null)
          {
            throw iOp.Error;
          }
        }

        if (canceled)
        {
          toModify.Clear();
          toAdd.Clear();
          toDelete.Clear();
        }
      }
      finally
      {
        repository.EndBatch();
      }
    }

    /// <summary>
    /// Stops at the first group with more than one member, or when canceled, and returns false in
    /// that case.
    /// </summary>
    public bool HasDuplicates()
    {
      bool lM = false;
      toModify.Clear();

      canceled = false;
      List<Contact> lF = new List<Contact>();
      lF.AddRange(repository.Contacts);
      while (!canceled && lF.Count > 0)
      {
        List<Contact> lG = new List<Contact>();
        lG.Add(lF[0]);
        lF.RemoveAt(0);
        for (int i = lF.Count - 1; i >= 0; i--)
        {
          bool lL;
          if (lG[0].IsDuplicateOf(lF[i], out lL))
          {
            lG.Add(lF[i]);
            lF.RemoveAt(i);
          }
        }

        if (lG.Count > 1)
        {
          lM = true;
          break;
        }
      }

      toModify.Clear();
      return lM;
    }

    #endregion
  }
}
