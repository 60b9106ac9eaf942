/*
 * Tracks a current and a maximum count for IAdjustableValue with two plain fields, and nothing
 * here keeps CurrentValue within 0 and MaxValue.
 */
namespace AutoClickHazardousDevice
{
    using global::App.Ndis;

    public class ProgressCounter : IAdjustableValue
    {
        public ProgressCounter(int maxValue, int currentValue)
        {
            this.mCurrentValue = currentValue;
            this.mMaxValue = maxValue;
        }

        private int mCurrentValue;

        public int CurrentValue
        {
            get { return this.mCurrentValue; }
            set { this.mCurrentValue = value; }
        }

        private int mMaxValue;

        public int MaxValue
        {
            get { return this.mMaxValue; }
            set { this.mMaxValue = value; }
        }
    }
}
