/*
 * Immutable progress notifications for a sync run. The base class carries the item concerned, a
 * SyncState tag and a text. Each subclass fixes the tag in its constructor and may add counters. A
 * consumer switches on Type and downcasts to read the extra fields, so each SyncState value is
 * expected to arrive as the matching subclass. SyncProgressMessage and OperationMessage always
 * carry a null Item. The state-only messages (cancel, prepare, no-change, do-changes and done)
 * always carry an empty text.
 */
using System;

namespace App.SmartSyncUi
{
    /// <summary>
    /// Fields are set only by the constructor and there are no setters, so a message keeps the
    /// values it was built with while it is handed between threads.
    /// </summary>
    public class ProgressMessage
    {
        private global::SyncItem _item;
        private SyncState _type;
        private string _text;
        
        public global::SyncItem Item
        {
            get { return _item; }
        }

        /// <summary>
        /// The tag consumers switch on. A downcast chosen by this value only succeeds when the
        /// message was built through the matching subclass, because the public base constructor
        /// accepts any state.
        /// </summary>
        public SyncState Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Free text whose meaning depends on the state, such as a repository name or an entry
        /// being changed; empty for the state-only messages.
        /// </summary>
        public string Text
        {
            get { return _text; }
        }

        public ProgressMessage(global::SyncItem iItem, SyncState iType, string iText)
        {
            _item = iItem;
            _type = iType;
            _text = iText;
        }
    }

    public class CancelMessage : ProgressMessage
    {
        public CancelMessage(global::SyncItem iItem)
            : base(iItem, SyncState.Cancel, "")
        { }
    }

    public class ErrorMessage : ProgressMessage
    {
        public ErrorMessage(global::SyncItem iItem, string iText)
            : base(iItem, SyncState.Error, iText)
        { }
    }

    public class BeginSyncMessage : ProgressMessage
    {
        public BeginSyncMessage(global::SyncItem iItem, string iText)
            : base(iItem, SyncState.BeginSynchronize, iText)
        { }
    }

    /// <summary>
    /// Progress within the request phase: Pos out of Max, for example 3 of 10. It is not tied to an
    /// item, so Item is null and consumers must not rely on it.
    /// </summary>
    public class SyncProgressMessage : ProgressMessage
    {
        private int _pos;
        private int _max;

        /// <summary>
        /// Current position; a progress bar consuming it needs 0 &lt;= Pos &lt;= Max.
        /// </summary>
        public int Pos
        {
            get { return _pos; }
        }

        public int Max
        {
            get { return _max; }
        }

        public SyncProgressMessage(string iText, int iPos, int iMax)
            : base(null, SyncState.Synchronize, iText)
        {
            _pos = iPos;
            _max = iMax;
        }
    }

    public class EndSyncMessage : ProgressMessage
    {
        public EndSyncMessage(global::SyncItem iItem, string iText)
            : base(iItem, SyncState.EndSynchronize, iText)
        { }
    }

    public class BeginPrepareMessage : ProgressMessage
    {
        public BeginPrepareMessage(global::SyncItem iItem)
            : base(iItem, SyncState.BeginPrepare, "")
        { }
    }

    /// <summary>
    /// Reports that a repository exceeds its limit: how many operations were planned, how many
    /// elements exist and the allowed maximum, with the repository name in Text.
    /// </summary>
    public class OutOfBoundMessage : ProgressMessage
    {
        private int _operationCount;
        private int _numberOfElement;
        private int _max;

        public int OperationCount
        {
            get { return _operationCount; }
        }

        public int NumberOfElement
        {
            get { return _numberOfElement; }
        }

        public int Max
        {
            get { return _max; }
        }

        public OutOfBoundMessage(int iOperationCount, int iNumberOfElement, int iMax, global::SyncItem iItem, string iText) 
            : base(iItem, SyncState.OutOfbound, iText)
        {
            _operationCount = iOperationCount;
            _numberOfElement = iNumberOfElement;
            _max = iMax;
        }
    }

    public class NoChangeMessage : ProgressMessage
    {
        public NoChangeMessage(global::SyncItem iItem)
            : base(iItem, SyncState.NoChange, "")
        { }
    }

    public class EndPrepareMessage : ProgressMessage
    {
        public EndPrepareMessage(global::SyncItem iItem)
            : base(iItem, SyncState.EndPrepare, "")
        { }
    }

    public class BeginDoChangesMessage : ProgressMessage
    {
        public BeginDoChangesMessage(global::SyncItem iItem)
            : base(iItem, SyncState.BeginDoChanges, "")
        { }
    }

    public class BeginUpdateMessage : ProgressMessage
    {
        public BeginUpdateMessage(global::SyncItem iItem, string iText)
            : base(iItem, SyncState.BeginUpdate, iText)
        { }
    }

    /// <summary>
    /// One create, delete or modify step during the apply phase. It carries the change kind, the
    /// entry text and the Pos/Max counters, and always has a null Item.
    /// </summary>
    public class OperationMessage : ProgressMessage
    {
        private ChangeKind _action;
        private int _pos;
        private int _max;

        public ChangeKind Action
        {
            get { return _action; }
        }

        public int Pos
        {
            get { return _pos; }
        }

        public int Max
        {
            get { return _max; }
        }

        /// <summary>
        /// Item is passed as null, so only Action, Text, Pos and Max are meaningful to a consumer.
        /// </summary>
        public OperationMessage(ChangeKind iAction, string iText, int iPos, int iMax)
            : base(null, SyncState.Operation, iText)
        {
            _action = iAction;
            _pos = iPos;
            _max = iMax;
        }
    }

    public class EndUpdateMessage : ProgressMessage
    {
        public EndUpdateMessage(global::SyncItem iItem, string iText)
            : base(iItem, SyncState.EndUpdate, iText)
        { }
    }

    public class EndDoChangesMessage : ProgressMessage
    {
        public EndDoChangesMessage(global::SyncItem iItem)
            : base(iItem, SyncState.EndDoChanges, "")
        { }
    }

    public class DoneMessage : ProgressMessage
    {
        public DoneMessage(global::SyncItem iItem)
            : base(iItem, SyncState.Done, "")
        { }
    }
}
