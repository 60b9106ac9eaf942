/*
 * Holds the progress of one file operation as a current and a maximum value, exposed through
 * IAdjustableValue, together with the operation id and type given at construction.
 */
namespace App.Contacts
{
    using global::App.Connectivity;
    using global::App.Ndis;

    /// <summary>
    /// Progress of a single operation.
    /// </summary>
    public class OperationProgress : global::App.Ndis.IAdjustableValue
    {
        /// <summary>
        /// Neither value is checked here, so currentValue may be negative or exceed maxValue.
        /// </summary>
        public OperationProgress(string opId, FileOperation opType, int maxValue, int currentValue)
        {
            this.mOperationId = opId;
            this.mOperationType = opType;
            this.mCurrentValue = currentValue;
            this.mMaxValue = maxValue;
        }

        private int mCurrentValue;

        public int CurrentValue
        {
            get { return mCurrentValue; }
            set { mCurrentValue = value; }
        }

        private int mMaxValue;

        public int MaxValue
        {
            get { return mMaxValue; }
            set { mMaxValue = value; }
        }

        private string mOperationId;

        private FileOperation mOperationType;
    }
}
