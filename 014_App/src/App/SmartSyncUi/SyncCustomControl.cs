/*
 * Provides a user control that slides open and shut by asking its host, through the ControlResized
 * delegate, to change its height in 10-pixel steps. Each transition stops when it reaches its
 * target height or when a step makes no progress. The expanded height is set by subclasses through
 * SetExpandedSize. The ExpandState starts as Expanded and changes only after a collapse or expand
 * loop ends. SetSticky ties visibility to anchoring, and OnVisibilityChanged is an empty hook
 * subclasses can override to react once a transition finishes.
 */
namespace App.SmartSyncUi
{
    using B;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;

    public class SyncCustomControl : UserControl
    {
        /// <summary>
        /// Target height for Expand; it stays zero until SetExpandedSize is called, and with zero
        /// height Expand grows nothing.
        /// </summary>
        protected Size expandedSize;
        private SyncCustomControl.ControlResizedHandler controlResized;
        private SyncCustomControl.ControlSettingsHandler settingsChanged;
        /// <summary>
        /// Starts as Expanded; Unknown is never assigned in this class.
        /// </summary>
        private SyncCustomControl.ExpandState state = SyncCustomControl.ExpandState.Expanded;

        public SyncCustomControl.ExpandState State
        {
            get
            {
                return this.state;
            }
        }

        /// <summary>
        /// The setter adds the handler with += rather than replacing it, so each assignment stacks
        /// another subscriber and assigning null leaves the list unchanged; the getter returns the
        /// combined delegate.
        /// </summary>
        public SyncCustomControl.ControlResizedHandler ControlResized
        {
            get
            {
                return this.controlResized;
            }
            set
            {
                this.controlResized += value;
            }
        }

        /// <summary>
        /// Stacks handlers on assignment in the same way as ControlResized.
        /// </summary>
        public SyncCustomControl.ControlSettingsHandler SettingsChanged
        {
            get
            {
                return this.settingsChanged;
            }
            set
            {
                this.settingsChanged += value;
            }
        }

        protected virtual void SetExpandedSize(Size iExpandedSize)
        {
            TraceLog.Debug("SyncCustomControl::Init SIZE[" + iExpandedSize + "]");
            this.expandedSize = iExpandedSize;
            TraceLog.Info("SyncCustomControl::Init");
        }

        protected virtual void OnVisibilityChanged(bool iVisible)
        {
        }

        /// <summary>
        /// Visibility and anchoring change together: when stuck the control is shown, moved to the
        /// parent's origin and anchored on all four sides so it stretches with the parent; when
        /// unstuck it is hidden and unanchored.
        /// </summary>
        protected virtual void SetSticky(bool iStick)
        {
            TraceLog.Debug("SyncCustomControl::Stick VALUE[" + iStick + "]");
            base.Visible = iStick;
            if (iStick)
            {
                base.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right);
                base.Location = new Point(0, 0);
            }
            else
            {
                base.Anchor = AnchorStyles.None;
            }
            TraceLog.Info("SyncCustomControl::Stick");
        }

        /// <summary>
        /// Marks the state Collapsed, fires the visibility hook and only then hides the control, so
        /// it stays visible while it shrinks.
        /// </summary>
        public virtual void Collapse()
        {
            TraceLog.Debug("SyncCustomControl::Collapse");
            // Loops until the host has shrunk the height to zero; stops early when a step does
            // not shrink it (no handler attached or a host that ignores the request).
            while (base.Size.Height > 0)
            {
                int previousHeight = base.Size.Height;
                if (this.controlResized != null)
                {
                    this.controlResized(-10);
                }
                // Yields the rest of the thread's time slice between steps; no painting or message
                // processing happens here.
                Thread.Sleep(0);
                if (base.Size.Height >= previousHeight)
                {
                    break;
                }
            }
            // Reached both when the height hit zero and when a step stalled, so the state reads
            // Collapsed even if some height remains.
            this.state = SyncCustomControl.ExpandState.Collapsed;
            this.OnVisibilityChanged(false);
            this.SetSticky(false);
            TraceLog.Info("SyncCustomControl::Collapse");
        }

        /// <summary>
        /// Makes the control visible first so it can be seen growing, then asks for +10 per step
        /// until the height reaches expandedSize.Height. For example, growing from 0 toward 35 with
        /// a host that applies each step fully gives heights 10, 20, 30, 40, stopping at 40 and
        /// overshooting by 5.
        /// </summary>
        public virtual void Expand()
        {
            TraceLog.Debug("SyncCustomControl::Expand");
            this.SetSticky(true);
            while (base.Size.Height < this.expandedSize.Height)
            {
                int previousHeight = base.Size.Height;
                if (this.controlResized != null)
                {
                    this.controlResized(10);
                }
                Thread.Sleep(0);
                // Stops when a step did not grow the control, which covers both a missing handler
                // and a host that ignores the request.
                if (base.Size.Height <= previousHeight)
                {
                    break;
                }
            }
            this.state = SyncCustomControl.ExpandState.Expanded;
            this.OnVisibilityChanged(true);
            TraceLog.Info("SyncCustomControl::Expand");
        }

        /// <summary>
        /// The amount is a signed pixel delta: -10 while collapsing, +10 while expanding.
        /// </summary>
        public delegate void ControlResizedHandler(int iAmount);

        public delegate void ControlSettingsHandler(IEraseAleaSettings iItem);

        public enum ExpandState
        {
            Unknown,
            Collapsed,
            Expanded
        }
    }
}
