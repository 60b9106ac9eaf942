/*
 * Holds one set of R99 quality-of-service parameters, stored as XML under quality-of-service-R99.
 * XmlSerializer builds objects through the parameterless constructor, which keeps the field
 * defaults for any element missing from the file. The twelve-argument constructor builds them in
 * one step instead. Values are stored as given, with no range checks.
 */
using System;
using System.Xml.Serialization;

namespace Quasato.Connection
{
    [Serializable(), XmlRoot("quality-of-service-R99")]
    public class QualityOfServiceR99
    {
        /// <summary>
        /// The non-zero defaults for trafficClass, deliveryOrder and deliveryOfErroneousSdus apply
        /// both to new objects and to files that omit these elements. The other integer fields
        /// default to 0.
        /// </summary>
        private int trafficClass = 4;
        private int maximumBitrateUpload;
        private int maximumBitrateDownload;
        private int guaranteedBitrateUpload;
        private int guaranteedBitrateDownload;
        private int deliveryOrder = 2;
        private int maximumSduSize;
        /// <summary>
        /// The two error ratios are kept as text, so they are written to XML exactly as set and are
        /// never reformatted as numbers.
        /// </summary>
        private string sduErrorRatio = "0E0";
        private string residualBitErrorRatio = "0E0";
        private int deliveryOfErroneousSdus = 3;
        private int transferDelay;
        private int trafficHandlingPriority;
        
        public QualityOfServiceR99() { }

        /// <summary>
        /// Arguments are assigned as given and override every default, including the three non-zero
        /// ones. If a ratio is passed as null, XmlSerializer leaves that element out when saving,
        /// and reading such a file brings back the "0E0" default.
        /// </summary>
        public QualityOfServiceR99(int trafficClass, int maximumBitrateUpload, int maximumBitrateDownload, int guaranteedBitrateUpload, int guaranteedBitrateDownload, int deliveryOrder, int maximumSduSize, string sduErrorRatio, string residualBitErrorRatio, int deliveryOfErroneousSdus, int transferDelay, int trafficHandlingPriority)
        {
            this.trafficClass = trafficClass;
            this.maximumBitrateUpload = maximumBitrateUpload;
            this.maximumBitrateDownload = maximumBitrateDownload;
            this.guaranteedBitrateUpload = guaranteedBitrateUpload;
            this.guaranteedBitrateDownload = guaranteedBitrateDownload;
            this.deliveryOrder = deliveryOrder;
            this.maximumSduSize = maximumSduSize;
            this.sduErrorRatio = sduErrorRatio;
            this.residualBitErrorRatio = residualBitErrorRatio;
            this.deliveryOfErroneousSdus = deliveryOfErroneousSdus;
            this.transferDelay = transferDelay;
            this.trafficHandlingPriority = trafficHandlingPriority;
        }

        #region Properties
        [XmlElement("traffic-class")]
        public int TrafficClass
        {
            get { return trafficClass; }
            set { trafficClass = value; }
        }

        [XmlElement("maximum-bitrate-upload")]
        public int MaximumBitrateUpload
        {
            get { return maximumBitrateUpload; }
            set { maximumBitrateUpload = value; }
        }

        /// <summary>
        /// The element name is spelled "downnload". Files written by this class use that exact
        /// spelling, so it must stay unchanged for those files to load.
        /// </summary>
        [XmlElement("maximum-bitrate-downnload")]
        public int MaximumBitrateDownload
        {
            get { return maximumBitrateDownload; }
            set { maximumBitrateDownload = value; }
        }

        [XmlElement("guaranteed-bitrate-upload")]
        public int GuaranteedBitrateUpload
        {
            get { return guaranteedBitrateUpload; }
            set { guaranteedBitrateUpload = value; }
        }

        /// <summary>
        /// The same "downnload" spelling applies to this element name.
        /// </summary>
        [XmlElement("guaranteed-bitrate-downnload")]
        public int GuaranteedBitrateDownload
        {
            get { return guaranteedBitrateDownload; }
            set { guaranteedBitrateDownload = value; }
        }

        [XmlElement("delivery-order")]
        public int DeliveryOrder
        {
            get { return deliveryOrder; }
            set { deliveryOrder = value; }
        }

        [XmlElement("maximum-sdu-size")]
        public int MaximumSduSize
        {
            get { return maximumSduSize; }
            set { maximumSduSize = value; }
        }

        [XmlElement("sdu-error-ratio")]
        public string SduErrorRatio
        {
            get { return sduErrorRatio; }
            set { sduErrorRatio = value; }
        }

        [XmlElement("residual-bit-error-ratio")]
        public string ResidualBitErrorRatio
        {
            get { return residualBitErrorRatio; }
            set { residualBitErrorRatio = value; }
        }

        /// <summary>
        /// The element name delivery-erroneous-sdu differs from the property name. Only the XML
        /// name matters for files.
        /// </summary>
        [XmlElement("delivery-erroneous-sdu")]
        public int DeliveryOfErroneousSdus
        {
            get { return deliveryOfErroneousSdus; }
            set { deliveryOfErroneousSdus = value; }
        }

        [XmlElement("transfer-delay")]
        public int TransferDelay
        {
            get { return transferDelay; }
            set { transferDelay = value; }
        }

        [XmlElement("traffic-handling-priority")]
        public int TrafficHandlingPriority
        {
            get { return trafficHandlingPriority; }
            set { trafficHandlingPriority = value; }
        }
        #endregion
    }
}
