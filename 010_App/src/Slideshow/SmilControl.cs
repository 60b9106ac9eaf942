/*
 * Loads a SMIL document from an ISmilSource and plays it on a WinForms control. Load parses the
 * head's layout into Layer regions and each body par into a Timeline; image, text and audio items
 * hold a Begin/End window in milliseconds and join their region when built. A 100 ms timer calls
 * Update on the current par and moves to the next when it reports false, stopping after the last.
 * Play, Stop, Pause and Resume index the par list directly, so a successful Load must come first.
 */
namespace Slideshow
{
	using System;
	using System.Xml;
	using System.IO;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Collections;

	/// <summary>
	/// The constructor reads region, begin and dur attributes; Seek turns Active on only inside
	/// [Begin, End).
	/// </summary>
	public abstract class TimedComponent
	{
		/// <summary>
		/// Used when dur is missing or unparsable: 10 seconds.
		/// </summary>
		protected const int DefaultDuration = 10000;

		internal SmilControl Owner;
		internal Layer Region;
		internal int Begin;
		internal int End;
		internal bool Active;

		internal TimedComponent (SmilControl iControl, XmlAttributeCollection iAttrs)
		{
			this.Owner = iControl;

			XmlAttribute a = (XmlAttribute)iAttrs.GetNamedItem("region");
			if (a != null)
			{
				// An id not in RegionTable gives a null lookup, leaving the item without a region,
				// so regions must be parsed before items.
				Region = (Layer)Owner.Regions[a.Value];
			}
			else
			{
				this.Region = null;
			}

			if (Region != null)
			{
				Region.children.Add(this);
			}

			a = (XmlAttribute)iAttrs.GetNamedItem("begin");
			if (a != null)
			{
				this.Begin = SmilControl.ParseMilliseconds(a.Value, 0);
			}
			else
			{
				this.Begin = 0;
			}

			a = (XmlAttribute)iAttrs.GetNamedItem("dur");
			if (a != null)
			{
				// End is absolute: begin "2s" with dur "500ms" gives Begin 2000, End 2500.
				this.End = SmilControl.ParseMilliseconds(a.Value, TimedComponent.DefaultDuration) + this.Begin;
			}
			else
			{
				this.End = TimedComponent.DefaultDuration + this.Begin;
			}

			this.Active = false;
		}

		internal abstract bool IsValid
		{
			get;

		}

		/// <summary>
		/// Seek(0) leaves the item active only if Begin is 0 and End is above 0.
		/// </summary>
		internal void Restart()
		{
			this.Seek(0);
		}

		public virtual void Start()
		{
			
		}

		public virtual void Pause()
		{
			
		}

		public virtual void Resume()
		{

		}

		public virtual void Stop()
		{

		}

		internal virtual void Activate()
		{

		}

		internal virtual void Deactivate()
		{
			this.Active = false;
		}

		internal virtual void Release()
		{

		}

		/// <summary>
		/// Returns whether Active changed. With Begin 2000 and End 2500, Seek(2000) turns it on and
		/// Seek(2500) turns it off, since End is exclusive.
		/// </summary>
		internal bool Seek(long iDate)
		{
			bool bl = this.Active;

			this.Active = (iDate >= this.Begin) && (iDate < this.End);

			return (this.Active != bl);
		}

		internal virtual void Render(System.Drawing.Graphics iGraphics, System.Drawing.Rectangle iRect)
		{
		}

		/// <summary>
		/// Items that failed to load are never visible, whatever their time window.
		/// </summary>
		internal virtual bool IsVisible
		{
			get
			{
				return this.IsValid && this.Active;
			}
		}
	}

	public class ImageItem : TimedComponent
	{
		internal Bitmap Image;

		internal ImageItem(SmilControl iControl, XmlAttributeCollection iAttrs) : base(iControl, iAttrs)
		{
			XmlAttribute a = (XmlAttribute)iAttrs.GetNamedItem("src");
			if (a != null)
			{
				try
				{
					// Any system exception while opening or decoding leaves Image null, so the
					// item is invalid.
					Stream s = Owner.Source.OpenRelative(a.Value);
					this.Image = new Bitmap(s);
					s.Close();
				}
				catch (SystemException )
				{
					this.Image = null;
				}
			}
			else
			{
				this.Image = null;
			}
		}

		internal override bool IsValid
		{
			get
			{
				return this.Image != null;
			}
		}

		/// <summary>
		/// Without aspect keeping the image is stretched to iRect; otherwise it is shrunk to fit,
		/// centred, and the leftover bars are painted in the owner's BackColor.
		/// </summary>
		internal override void Render(Graphics iGraphics, Rectangle iRect)
		{

			/* no exact spec... keep aspect ratios, fill with back color
			 */
			Rectangle r = iRect;
			if (Owner.KeepPicturesAspectRatio)
			{
				// Any zero side in the target or image paints only the background.
				if (r.Width * r.Height * Image.Width * Image.Height == 0)
				{
					iGraphics.FillRectangle(new SolidBrush(Owner.BackColor), iRect);
					return;
				}
				float aspectRatio = Image.Width;
				aspectRatio /= Image.Height;
				if ((int)(aspectRatio * r.Height) != r.Width)
				{
					// For a 400x300 target and a 100x100 image the ratio is 1: delta 100, so the
					// image is 300 wide at X+50 with 50-pixel bars left and right. A 200x100 image
					// has ratio 2: delta -200, heightDelta 100, so it is 200 high at Y+50 with
					// bars above and below.
					int delta = r.Width - (int)(aspectRatio * r.Height);
					int heightDelta = r.Height - (int)(r.Width / aspectRatio);
					if (delta > 0)
					{
						r.Width -= delta;
						r.X += delta / 2;

						Rectangle fill = iRect;
						fill.Width = delta / 2;
						iGraphics.FillRectangle(new SolidBrush(Owner.BackColor), fill);
						fill = iRect;
						// The second bar takes the odd pixel, e.g. delta 7 gives bars of 3 and 4.
						fill.Width = delta - delta / 2;
						fill.X = r.Right;
						iGraphics.FillRectangle(new SolidBrush(Owner.BackColor), fill);
					}
					else
					{
						r.Height -= heightDelta;
						r.Y += heightDelta / 2;

						Rectangle fill = iRect;
						fill.Height = heightDelta / 2;
						iGraphics.FillRectangle(new SolidBrush(Owner.BackColor), fill);
						fill = iRect;
						fill.Height = heightDelta - heightDelta / 2;
						fill.Y = r.Bottom;
						iGraphics.FillRectangle(new SolidBrush(Owner.BackColor), fill);
					}
				}
			}
			iGraphics.DrawImage(this.Image, r);
		}

	}

	public class TextItem : TimedComponent
	{
		internal string Text;

		/// <summary>
		/// Empty or unreadable src text leaves Text empty, which makes the item invalid.
		/// </summary>
		internal TextItem (SmilControl iControl, XmlAttributeCollection iAttrs) : base(iControl, iAttrs)
		{
			XmlAttribute a = (XmlAttribute)iAttrs.GetNamedItem("src");
			
			if (a != null)
			{
				try
				{
					Stream s = Owner.Source.OpenRelative(a.Value);
					StreamReader sr = new StreamReader(s);
					Text = sr.ReadToEnd();
					sr.Close();
				}
				catch (SystemException )
				{
					Text = "";
				}
			}
			else
			{
				Text = "";
			}
		}

		internal override bool IsValid
		{
			get
			{
				return (Text != "");
			}
		}

		internal override void Render(Graphics iGraphics, Rectangle iRect)
		{
			// Fixed 10-point white text, wrapped within iRect.
			iGraphics.DrawString(Text, new Font("Arial", 10), Brushes.White, iRect);
		}
	}

	/// <summary>
	/// Copies the audio into a temporary file the player opens by path; the player's duration
	/// replaces the dur-based End.
	/// </summary>
	public class AudioItem : TimedComponent
	{
		internal byte[] AudioData;
		internal string AudioPath;
		internal CiscoVpn.AudioPlayer Player;

		internal AudioItem (SmilControl iControl, XmlAttributeCollection iAttrs) : base(iControl, iAttrs)
		{
			this.AudioPath = "";
			this.Player = null;

			XmlAttribute attribute = (XmlAttribute)iAttrs.GetNamedItem("src");
			if (attribute != null)
			{
				try
				{
					Stream src = Owner.Source.OpenRelative(attribute.Value);
					// Reads from the current position to the end in one Read call.
					AudioData = new byte[src.Length - src.Position];
					src.Read(this.AudioData, 0, this.AudioData.Length);
					src.Close();

					string str = "";
					str = App.Configuration.FileHelper.CreateTempDir(@"QuasaTo\MMS", true);
					str += "\\~";
					// File name is the source name prefixed with a tilde, inside the directory
					// from CreateTempDir.
					this.AudioPath = str + Path.GetFileName(attribute.Value);
					if (this.WriteAudioFile(this.AudioPath, this.AudioData))
					{
						this.Player = new CiscoVpn.AudioPlayer();
						if (this.Player != null)
						{
							this.Player.Open(this.AudioPath);
							// End becomes Begin plus the player's duration; the player is closed
							// again until Start.
							this.End = this.Player.GetDuration() + this.Begin;
							this.Player.Close();
						}
					}
				}
				catch (SystemException )
				{
					// Nulling AudioData marks the item invalid even if the file was already
					// written; Release still deletes it.
					this.AudioData = null;
				}
			}
			else
			{
				this.AudioData = null;
			}
		}

		private bool WriteAudioFile(string Filename, byte[] Audio)
		{
			bool result = false;
			// CreateNew fails on an existing file, so any previous copy is deleted first.
			if (File.Exists(Filename))
			{
				// delete file
				File.Delete(Filename);
			}
			FileStream fileStream = new FileStream(Filename, FileMode.CreateNew);
			if (fileStream != null)
			{
				// write audio content into file
				fileStream.Write(Audio, 0, Audio.Length);
				result = true;
				// close file stream
				fileStream.Close();
			}
			return result;
		}


		/// <summary>
		/// Reopens the temporary file on every start; failures are swallowed and the item stays
		/// silent.
		/// </summary>
		public override void Start()
		{
			try
			{
				if (this.Player != null)
				{
					this.Player.Open(this.AudioPath);
					this.Player.Play();
				}
			}
			catch (System.SystemException)
			{
			}
		}

		public override void Pause()
		{
			if (this.Player != null)
			{
				this.Player.Pause = true;
			}
		}

		public override void Resume()
		{
			if (this.Player != null)
			{
				this.Player.Pause = false;
			}
		}

		public override void Stop()
		{
			if (this.Player != null && this.Player.Running)
			{
				this.Player.Stop();
			}
		}

		internal override void Activate()
		{
		}

		internal override void Deactivate()
		{
			this.Active = false;
			if (this.Player != null && this.Player.Running)
			{
				this.Player.Stop();
			}
		}

		/// <summary>
		/// Removes the temporary file written by the constructor.
		/// </summary>
		internal override void Release()
		{
			if (this.Player != null)
			{
				this.Player.Close();
			}
			if (File.Exists(this.AudioPath))
			{
				File.Delete(this.AudioPath);
			}
		}

		internal override bool IsValid
		{
			get
			{
				return this.AudioData != null;
			}
		}
	}

	/// <summary>
	/// Pars holds Timelines in document order, CurrentParIndex the one playing, RegionTable maps
	/// region ids to Layers and RegionComponents keeps those Layers in paint order.
	/// </summary>
	public class SmilControl : Control
	{
		protected bool Loaded;
		protected Size ContentSize;
		protected ArrayList Components;
		protected ArrayList Pars;
		protected Hashtable RegionTable;
		protected ArrayList RegionComponents;
		protected System.Drawing.Color BackgroundColor;

		internal static System.Drawing.Color ParseColor (string iText)
		{
			return new Color();
		}

		/// <summary>
		/// "500ms" gives 500; other text is read as seconds after removing every 's', so "2.5s" and
		/// "2.5" give 2500. "ms" alone has IndexOf 0, takes the seconds branch and returns
		/// iDefaultValue. Single.Parse follows the current culture's decimal separator.
		/// </summary>
		internal static int ParseMilliseconds (string iText, int iDefaultValue)
		{
			int delta = 1;
			if (iText.IndexOf("ms") > 0)
			{
				iText = iText.Replace("ms", "");

			}
			else
			{
				delta = 1000;
				iText = iText.Replace("s", "");
			}

			try
			{
				return (int)(Single.Parse(iText) * delta);
			}
			catch (SystemException )
			{
				return iDefaultValue;
			}
		}

		protected Timer ticker;
		protected long ElapsedTicks;
		protected ISmilSource CurrentSource;
		protected int CurrentParIndex;
		protected PlayState State;
		protected long PausedTime;
		protected bool KeepAspect = true;
		protected TimeChangedHandler TimeHandler = null;

		public SmilControl()
		{
			this.ContentSize = new Size(0, 0);
			this.Components = new ArrayList();
			this.Pars = new ArrayList();
			this.RegionTable = new Hashtable();
			this.RegionComponents = new ArrayList();
			this.ticker = new Timer();
			this.ticker.Tick+=new EventHandler(this.HandleTick);
			// Ticks every 100 ms on the UI thread, driving Update and NotifyTime.
			this.ticker.Interval = 100;
			this.Size = this.ContentSize;
		}

		public virtual Size CalcDefaultSize
		{
			get
			{
				return this.ContentSize;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics iGraphics = e.Graphics;

			// Until a source is loaded only a placeholder is drawn; afterwards each Layer draws in
			// the order its region appeared.
			if (CurrentSource == null)
			{
				iGraphics.DrawString("No Source", new Font("Arial", 10), Brushes.White, new Point(0, 30));
				return;
			}
			for (int i = 0; i < this.RegionComponents.Count; i++)
			{
				((Layer)this.RegionComponents[i]).Draw(e.Graphics);
			}
		}

		/// <summary>
		/// Pars stay untouched here; ParseSmil clears them once the root is confirmed.
		/// </summary>
		protected void ClearContent ()
		{
				this.Components.Clear();
				this.RegionTable.Clear();
				this.RegionComponents.Clear();

				this.ContentSize.Width = this.ContentSize.Height = 0;

				CurrentSource = null;

		}

		public void PauseAll()
		{
			foreach (Timeline item in this.Pars)
			{
				item.Finish();
			}
		}

		protected bool ParseLayout (System.Xml.XmlNode iNode)
		{
			XmlNode iChild;
			for (iChild = iNode.FirstChild; iChild != null; iChild = iChild.NextSibling)
			{
				switch (iChild.Name)
				{
					case ("root-layout"):

						XmlAttributeCollection attributes = iChild.Attributes;

						XmlAttribute attribute = (XmlAttribute)attributes.GetNamedItem("width");
						if (attribute != null)
						{
							// A px suffix is allowed, e.g. "320px" gives 320; other text throws
							// and Load reports failure.
							ContentSize.Width = Int32.Parse(attribute.Value.Replace("px", ""));
						}

						attribute = (XmlAttribute)attributes.GetNamedItem("height");
						if (attribute != null)
						{
							ContentSize.Height = Int32.Parse(attribute.Value.Replace("px", ""));
						}

						BackgroundColor = new Color();
						attribute = (XmlAttribute)attributes.GetNamedItem("background-color");
						if (attribute != null)
						{
							this.BackgroundColor = SmilControl.ParseColor(attribute.Value);
						}
						continue;
					case ("region"):
							Layer key = new Layer(iChild.Attributes);
							// Hashtable.Add throws on a repeated region id, ending the load as a
							// failure.
							RegionTable.Add(key.elementId, key);
							RegionComponents.Add(key);
						continue;
					default:
						continue;
				}
			}
			return true;
		}

		protected bool ParseHead(XmlNode iNode)
		{
			for (XmlNode iChild = iNode.FirstChild; iChild != null; iChild = iChild.NextSibling)
			{
				switch (iChild.Name)
				{
					case ("layout"):
						if (!this.ParseLayout(iChild))
						{
							return false;
						}
						break;
				}
			}
			return true;
		}

		protected int GetRegionPriority (TimedComponent iComp)
		{
			if (iComp.Region == null)
				return 0;

			return iComp.Region.zIndex;
		}


		/// <summary>
		/// Each par becomes one Timeline, played in document order.
		/// </summary>
		protected bool ParseBody (XmlNode iNode)
		{
			for (XmlNode iChild = iNode.FirstChild; iChild != null; iChild = iChild.NextSibling)
			{
				switch (iChild.Name)
				{
					case ("par"):
						Pars.Add(new Timeline(this, iChild));
						break;
				}
			}
			return true;
		}

		protected bool ParseSmil(XmlNode iNode)
		{
			if (iNode.Name.CompareTo("smil") != 0)
			{
				return false;
			}
			Pars.Clear();
			RegionTable.Clear();
			Components.Clear();
			// Items look up their region when built, so the head's regions must be parsed before
			// the body.
			for (XmlNode xmlNode = iNode.FirstChild; xmlNode != null; xmlNode = xmlNode.NextSibling)
			{
				string name;
				switch (name = xmlNode.Name)
				{
					case "head":
						if (!this.ParseHead(xmlNode))
						{
							return false;
						}
						break;
					case "body":
						if (!this.ParseBody(xmlNode))
						{
							return false;
						}
						break;
					default:
						break;
				}
			}
			if (Pars.Count > 0)
			{
				((Timeline)Pars[0]).Refresh();
			}
			return true;
		}

		public bool Load(ISmilSource iSource)
		{
			Stream docStream = iSource.Source;

			if (docStream == null)
				return false;

			this.ClearContent();


			bool result = false;

			// Set before parsing because item constructors open their files through Owner.Source.
			this.CurrentSource = iSource;

			try
			{
				XmlTextReader xtr = new XmlTextReader(docStream);
				// No resolver means external DTDs and entities are not fetched.
				xtr.XmlResolver = null;
				XmlDocument doc = new XmlDocument();
				doc.Load(xtr);
				xtr.Close();
				result = ParseSmil(doc.DocumentElement);
			}
			catch (SystemException )
			{
			}
			// Closed whether or not parsing succeeded.
			docStream.Close();

			return result;
		}

		private void HandleTick(Object iObject, EventArgs iEventArgs)
		{

			// A false Update moves to the next par, which is refreshed and started; after the last
			// one the index returns to 0 and playback stops.
			if (!((Timeline)Pars[CurrentParIndex]).Update())
			{
				CurrentParIndex++;
				if (CurrentParIndex < Pars.Count)
				{
					((Timeline)Pars[CurrentParIndex]).Refresh();
					((Timeline)Pars[CurrentParIndex]).Start();
				}
				else
				{
					CurrentParIndex = 0;
					this.Stop();
				}
			}
			this.NotifyTime();
		}

		public enum PlayState
		{
			Stopped,
			Running,
			Paused
		}

		/// <summary>
		/// Needs at least one par; an empty list makes the index throw.
		/// </summary>
		public void Play()
		{
			CurrentParIndex = 0;

			((Timeline)Pars[CurrentParIndex]).Refresh();
			((Timeline)Pars[CurrentParIndex]).Start();

			ticker.Start();
			this.Invalidate();
			State = PlayState.Running;
			this.NotifyTime();

			return;
		}

		/// <summary>
		/// Prepare runs on the par that was playing before the index returns to the first par.
		/// </summary>
		public void Stop()
		{
			ticker.Stop();
			this.ElapsedTicks = 0;
			((Timeline)Pars[CurrentParIndex]).Prepare();
			CurrentParIndex = 0;
			((Timeline)Pars[CurrentParIndex]).Refresh();

			this.Invalidate();
			State = PlayState.Stopped;
			this.NotifyTime();
		}

		public void Pause()
		{
			if ( this.State == PlayState.Running )
			{
				// The current par's Time is saved and written back in Resume, so playback
				// continues from the same point.
				PausedTime = ((Timeline)Pars[CurrentParIndex]).Time;
				State = PlayState.Paused;
				ticker.Stop();

				foreach (Timeline D in Pars)
				{
					D.Activate();
				}
			}
		}

		public void Resume()
		{
			if ( this.State == PlayState.Paused )
			{
				((Timeline)Pars[CurrentParIndex]).Time = PausedTime;
				State = PlayState.Running;
				ticker.Start();

				foreach (Timeline D in Pars)
				{
					D.Deactivate();
				}
			}
		}

		public ISmilSource Source
		{
			get
			{
				return CurrentSource;
			}
		}
		
		public PlayState Status
		{
			get
			{
				return State;
			}
		}

		internal Hashtable Regions
		{
			get
			{
				return this.RegionTable;
			}
		}

		/// <summary>
		/// Sum of all par durations, the end value for Time.
		/// </summary>
		public int MaxTime
		{
			get
			{
				int result = 0;

				foreach (Timeline item in this.Pars)
				{
					result += item.Duration;
				}

				return result;
			}
		}

		/// <summary>
		/// Adds finished pars' durations to the current par's Time: durations 5000 and 8000 before
		/// index 2 with Time 1200 give 14200; Stopped reads 0.
		/// </summary>
		public long Time
		{
			get
			{
				if (this.State == PlayState.Stopped)
				{
					return 0;
				}
				int num = 0;
				for (int i = 0; i < this.CurrentParIndex; i++)
				{
					num += ((Timeline)this.Pars[i]).Duration;
				}
				return num + ((Timeline)this.Pars[this.CurrentParIndex]).Time;
			}
		}


		protected void NotifyTime()
		{
			if (this.TimeHandler != null)
			{
				this.TimeHandler((int)this.Time);
			}
		}

		public delegate void TimeChangedHandler(int iTime);

		/// <summary>
		/// Replaces any earlier handler; it is called after each tick and on Play and Stop.
		/// </summary>
		public void SetTimeHandler(TimeChangedHandler iDeletgate)
		{
			this.TimeHandler = iDeletgate;
		}

		/// <summary>
		/// Read by ImageItem.Render to choose fitting over stretching.
		/// </summary>
		public bool KeepPicturesAspectRatio
		{
			get
			{
				return this.KeepAspect;
			}
		}
	}
}
