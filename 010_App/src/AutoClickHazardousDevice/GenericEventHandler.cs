using System;

namespace AutoClickHazardousDevice
{
    /// <summary>
    /// Handler of an event whose subscriber answers with a result code.
    /// </summary>
    [Serializable]
    public delegate int GenericEventHandler<TEventArgs>(object sender, TEventArgs e);
}
