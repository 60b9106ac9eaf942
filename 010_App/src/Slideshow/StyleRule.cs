/*
 * Builds a timed presentation from an XML element and plays it against wall-clock time. Timeline
 * collects img, text and audio children as TimedComponent objects. Its Update seeks each one to
 * the elapsed milliseconds and asks the host control to repaint the regions that changed. Start
 * sets the reference point that Time subtracts, so it must run before playback. Layer is a
 * rectangular region read from attributes that draws the visible components in its children list
 * within its bounds.
 */
using System;
using System.Collections;
using System.Xml;

namespace Slideshow {
	/// <summary>
	/// Summary description for Timeline.
	/// </summary>
	public class Timeline {
		/// <summary>
		/// A tick is 100 ns, so dividing ticks by 10000 gives milliseconds.
		/// </summary>
		protected long startMilliseconds;
		/// <summary>
		/// Holds -1 during construction while the length is still unknown.
		/// </summary>
		protected int totalDuration;
		
		protected ArrayList components;
		protected SmilControl host;
		
		public Timeline(SmilControl iCtrl,
			XmlNode iNode
			) {
			host = iCtrl;
				
			components = new System.Collections.ArrayList();
			XmlAttribute durAttr = (XmlAttribute)iNode.Attributes.GetNamedItem("dur");
			if (durAttr!=null) {
				// parse natural object
				totalDuration = SmilControl.ParseMilliseconds(durAttr.Value, -1);
			}
			else {
				totalDuration = -1;
			}
			// Only valid direct children named img, text or audio are kept, and other children are
			// skipped.
			iNode = iNode.FirstChild;
			while(iNode!=null) {
				switch(iNode.Name) {
					case "img":
						{
							ImageItem img = new ImageItem(iCtrl, iNode.Attributes);
							if (img.IsValid) {
								components.Add(img);
							}
						}
						break;
					case "text":
						{
							TextItem txt = new TextItem(iCtrl, iNode.Attributes);
							if (txt.IsValid) {
								components.Add(txt);
							}
						}
						break;
					case "audio":
						{
							AudioItem snd = new AudioItem(iCtrl, iNode.Attributes);
							if (snd.IsValid) {
								components.Add(snd);
							}
						}
						break;
				}
				iNode = iNode.NextSibling;
			}
			// Without a usable dur value, the length is the largest component End: ends of 3000
			// and 5000 give 5000. With no components the length stays -1 and then becomes 0.
			if (totalDuration==-1) {
				// not specified or specified as "indefinite" lets try to use maximum duration of components
				foreach(TimedComponent curComponent in components) {
					if (curComponent.End>totalDuration) {
						totalDuration = curComponent.End;
					}
				}
                }
                if (totalDuration==-1) {
                    totalDuration=0;
                }


			}
		/// <summary>
		/// Deactivates all components, seeks them to the current time, then activates them all.
		/// </summary>
		public void Refresh() {
			Prepare();
			this.Update();
			foreach( TimedComponent curComponent in components) {
				curComponent.Activate();
			}
		}

		public void Finish() {
			foreach( TimedComponent curComponent in components) {
				curComponent.Release();
			}
		}
		public void Start() {
			startMilliseconds = System.DateTime.Now.Ticks/10000;
			foreach( TimedComponent curComponent in components) {
				curComponent.Start();
			}
		}
		public void Prepare() {
			foreach( TimedComponent curComponent in components) {
				curComponent.Deactivate();
			}
		}

		public void Activate() {
			foreach( TimedComponent curComponent in components) {
				curComponent.Pause();
			}
		}

		public void Deactivate() {
			foreach( TimedComponent curComponent in components) {
				curComponent.Resume();
			}
		}


		public System.Collections.ArrayList Components {
			get { return components; }
		}
		/// <summary>Return true if active</summary>
		public bool Update() {
			long time = this.Time;
			foreach( TimedComponent curComponent in components) {
				// A component whose Seek returns true is activated and its region repainted.
				if (curComponent.Seek(time)) {
					curComponent.Activate();
					if (curComponent.Region!=null) {
						host.Invalidate(curComponent.Region.bounds);
					}
				}
			}
			// Past the end, each component is seeked to int.MaxValue to reach its final state, and
			// false signals that playback is over.
			if (time>totalDuration) {
				foreach( TimedComponent curComponent in components) {
					if (curComponent.Seek(int.MaxValue)) {
						if (curComponent.Region!=null) {
							host.Invalidate(curComponent.Region.bounds);
						}
					}
				}
				return false;
			}
			return true;
		}

		public int Duration {
			get {
				return totalDuration;
			}
		}

		public long Time {
			get { return (System.DateTime.Now.Ticks/10000)-startMilliseconds;}
			// Moves the reference point so that Time reads the given value from now on.
			set { startMilliseconds = (System.DateTime.Now.Ticks/10000)-value;}
		}
	}
	internal class Layer {
		internal string elementId;
		internal System.Drawing.Rectangle bounds;
		internal int zIndex;
		internal System.Drawing.Color backgroundColor;
		/// <summary>
		/// Media objects located in region
		/// </summary>
		internal ArrayList children;
		/// <summary>
		/// An attribute that is absent leaves its default: an empty color, zero coordinates and a
		/// z-index of 0. Any "px" suffix is stripped before int.Parse, so "120px" gives 120.
		/// </summary>
		internal Layer(XmlAttributeCollection iAttrs) {
			children = new ArrayList();
			XmlAttribute idAttr = (XmlAttribute)iAttrs.GetNamedItem("id");
			if (idAttr!=null) {
				elementId = idAttr.Value;
			}
			backgroundColor = new System.Drawing.Color();
			idAttr = (XmlAttribute)iAttrs.GetNamedItem("background-color");
			if (idAttr!=null) {
				backgroundColor =SmilControl.ParseColor(idAttr.Value);
			}
			bounds = new System.Drawing.Rectangle();
			idAttr = (XmlAttribute)iAttrs.GetNamedItem("left");
			if (idAttr!=null) {
				bounds.X = int.Parse(idAttr.Value.Replace("px",""));
			}
			idAttr = (XmlAttribute)iAttrs.GetNamedItem("top");
			if (idAttr!=null) {
				bounds.Y = int.Parse(idAttr.Value.Replace("px",""));
			}
			idAttr = (XmlAttribute)iAttrs.GetNamedItem("width");
			if (idAttr!=null) {
				bounds.Width = int.Parse(idAttr.Value.Replace("px",""));
			}
			idAttr = (XmlAttribute)iAttrs.GetNamedItem("height");
			if (idAttr!=null) {
				bounds.Height = int.Parse(idAttr.Value.Replace("px",""));
			}
			idAttr = (XmlAttribute)iAttrs.GetNamedItem("z-index");
			if (idAttr!=null) {
				zIndex = int.Parse(idAttr.Value);
			}
			else {
				zIndex = 0;
			}
		}
		/// <summary>Draw graphics to specified device</summary>
		internal void Draw(System.Drawing.Graphics iGraphics) {
			if (this.IsVisible) {
				for(int i=0;i<children.Count;i++) {
					if (((TimedComponent)children[i]).IsVisible) {
						((TimedComponent)children[i]).Render(iGraphics, bounds);
					}
				}
			}
		}
		internal bool IsVisible {
			get {
				// True if any child is visible, so a layer with no children is never drawn.
				for(int i=0;i<children.Count;i++) {
					if (((TimedComponent)children[i]).IsVisible) {
						return true;
					}
				}
				return false;
			}
		}
	}
}
