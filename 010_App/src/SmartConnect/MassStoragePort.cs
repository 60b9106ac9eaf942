/*
 * Mass-storage port that collects drive root names into strings ending with '.': ready drives go
 * into Name and the others into InactiveDrives. Its features and capabilities are fixed.
 */
using App.Contacts;
using System.IO;

namespace SmartConnect {
	public class MassStoragePort : DeviceCatalog.Port {
		private string mName;
		private string mInactiveDrives;

		public MassStoragePort() : base() {
			this.PortId = 0;
			this.TransportKind = DeviceCatalog.TransportKind.UsbMassStorage;
			this.CapabilityFlags = DeviceCatalog.PortCapabilities.MassStorage;
			this.FeatureFlags = DeviceCatalog.PortFeatures.Files;
			mName = "";
			mInactiveDrives = "";
		}

		public override DeviceCatalog.PortFeatures Features {
			get {    
				return DeviceCatalog.PortFeatures.Files;
			}
			// Setter ignores the value, so Features always reads Files.
			set {
			}
		}

		public override DeviceCatalog.PortCapabilities Caps {
			get {    
				return DeviceCatalog.PortCapabilities.MassStorage;
			}
			set {
			}
		}

		public override string Name {
			get {    
				string drives;
				// Returns a copy taken under the lock rather than the field itself.
				lock (this.mName) {
					drives = string.Copy(this.mName);
				}		
				return drives;
			}
		}

		public string InactiveDrives {
			get {    
				string drives;
				lock (this.mInactiveDrives) {
					drives = string.Copy(this.mInactiveDrives);
				}		
				return drives;
			}
		}

		public void AddDrive(DriveInfo di) {
			if (di.IsReady) {
				lock (this.mName) {
					// Example: ready drives "E:\" and "F:\" give the Name "E:\.F:\.", which a
					// split on '.' turns back into drive names plus a trailing empty part.
					this.mName += di.Name + ".";
				}
			} else {
				lock (this.mInactiveDrives) {
					this.mInactiveDrives += di.Name + ".";
				}
			}
		}
	}
}
