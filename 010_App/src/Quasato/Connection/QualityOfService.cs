/*
 * Holds five integer quality-of-service values that XmlSerializer reads and writes as elements
 * under quality-of-service. Each value defaults to 0 when its element is missing, and the element
 * names must match those in saved files.
 */
using System;
using System.Xml.Serialization;

namespace Quasato.Connection
{
    [Serializable(), XmlRoot("quality-of-service")]
    public class QualityOfService
    {
        private int precedence;
        private int delay;
        private int reliability;
        private int peak;
        private int mean;

        [XmlElement("precedence")]
        public int Precedence
        {
            get { return precedence; }
            set { precedence = value; }
        }

        [XmlElement("delay")]
        public int Delay
        {
            get { return delay; }
            set { delay = value; }
        }

        [XmlElement("reliability")]
        public int Reliability
        {
            get { return reliability; }
            set { reliability = value; }
        }

        [XmlElement("peak")]
        public int Peak
        {
            get { return peak; }
            set { peak = value; }
        }

        [XmlElement("mean")]
        public int Mean
        {
            get { return mean; }
            set { mean = value; }
        }
    }
}
