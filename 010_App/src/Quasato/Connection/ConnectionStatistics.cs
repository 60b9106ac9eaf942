using System;
using System.IO;
using System.Globalization;
using System.Collections;
using App.Contacts2;

namespace Quasato.Connection
{
	/// <summary>
	/// Contains statistics regarding a connection.
	/// </summary>
	public class ConnectionStatistics
	{
		/// <summary>Gets or sets the type of the statisitc.</summary>
		/// <value>The type of the statisitc.</value>
		public ConnectionTypes Type
		{
			get { return _Type; }
			set { _Type = value; }
		}

		/// <summary>Gets or sets the name.</summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		/// <summary>Gets or sets the date.</summary>
		/// <value>The date.</value>
		public DateTime Date
		{
			get { return _Date; }
			set { _Date = value; }
        }

        /// <summary>Gets or sets the duration.</summary>
        /// <value>The duration.</value>
        public int Duration
        {
            get { return _Duration; }
            set
            {
                // The first value is captured only while _FirstDuration is still zero, so the
                // first setter call records the starting value 0 and the next call records the
                // prior reading; a genuine first value of 0 keeps it open for capture.
                if (_FirstDuration == 0)
                {
                    _FirstDuration = _Duration;
                }
                _PreviousDuration = _Duration;
                _Duration = value;
            }
        }

		/// <summary>Gets or sets the volume in.</summary>
		/// <value>The volume in.</value>
		public int VolumeIn
		{
			get { return _VolumeIn; }
			set
			{
                _PreviousVolumeIn = _VolumeIn;
                if (_FirstVolumeIn == 0)
                {
                    _FirstVolumeIn =  _VolumeIn;
                }
                _VolumeIn = System.Math.Abs(value);
            }
		}

		/// <summary>Gets or sets the volume out.</summary>
		/// <value>The volume out.</value>
		public int VolumeOut
		{
			get { return _VolumeOut; }
			set
			{
                _PreviousVolumeOut = _VolumeOut;
                if (_FirstVolumeOut == 0)
                {
                    _FirstVolumeOut = _VolumeOut;
                }
                _VolumeOut = System.Math.Abs(value);
            }
		}

		/// <summary>Gets the rate in (bps).</summary>
		/// <value>The rate in.</value>
		public long RateIn
		{
			get
			{
                // Two equal consecutive durations would divide by zero, so no rate is reported for
                // them.
                if (_Duration == _PreviousDuration)
                {
                    return 0;
                }
				// Volume deltas are multiplied by 8000, which treats volumes as bytes and
				// durations as milliseconds to give bits per second. For example, 500 bytes over
				// 1000 ms gives 500 * 8000 / 1000 = 4000 bps. Casting to long keeps the product
				// from overflowing int.
				long rate = (_VolumeIn - (long)_PreviousVolumeIn) * 1000 * 8 / ((_Duration - (long)_PreviousDuration));
                // A negative delta, such as a counter reset, is reported as zero and never becomes
                // a peak. Reading this getter also updates the stored maximum.
                if (rate < 0)
                {
                    rate = 0;
                }
                else if (rate > _MaximumRateIn)
                {
                    _MaximumRateIn = rate;
                }
                return rate;
			}
		}

		/// <summary>Gets the rate out.</summary>
		/// <value>The rate out.</value>
		public long RateOut
		{
			get
			{
                if (_Duration == _PreviousDuration)
                {
                    return 0;
                }
				long rate = (_VolumeOut - (long)_PreviousVolumeOut) * 1000 * 8 / ((_Duration - (long)_PreviousDuration));
                if (rate < 0)
                {
                    rate = 0;
                }
                else if (rate > _MaximumRateOut)
                {
                    _MaximumRateOut = rate;
                }
                return rate;
			}
		}

        internal int FirstDuration
        { get { return _FirstDuration; } set { _FirstDuration = value; } }

        internal int FirstVolumeIn
        { get { return _FirstVolumeIn; } set { _FirstVolumeIn = value; } }

        internal int FirstVolumeOut
        { get { return _FirstVolumeOut; } set { _FirstVolumeOut = value; } }

		/// <summary>Gets the average rate in (bps).</summary>
		/// <value>The average rate in.</value>
		public long AverageRateIn
		{
			get
			{
                // The average spans from the first captured values to now, and it is zero until
                // time has passed since the first reading.
                if (_Duration == _FirstDuration)
                {
                    return 0;
                }
                return (System.Math.Abs(_VolumeIn - (long)_FirstVolumeIn) * 1000 * 8 / ((_Duration - (long)_FirstDuration)));
			}
		}

		/// <summary>Gets the average rate out (bps)</summary>
		/// <value>The average rate out.</value>
		public long AverageRateOut
		{
			get
			{
                if (_Duration == _FirstDuration)
                {
                    return 0;
                }
                return (System.Math.Abs(_VolumeOut - (long)_FirstVolumeOut) * 1000 * 8 / ((_Duration - (long)_FirstDuration)));
			}
		}

		/// <summary>Gets the maximum rate when traffic is coming in (bps).</summary>
		/// <value>The maximum rate in.</value>
		public long MaximumRateIn
		{
			get { return _MaximumRateIn; }
			set { _MaximumRateIn = value; }
		}

		/// <summary>Gets the maximum rate when traffic is going out (bps).</summary>
		/// <value>The maximum rate out.</value>
		public long MaximumRateOut
		{
			get { return _MaximumRateOut; }
			set { _MaximumRateOut = value; }
		}

		/// <summary>Resets the first duration and volume values.</summary>
		public void ResetFirstValues()
		{
            _FirstDuration = 0;
			_FirstVolumeIn = 0;
			_FirstVolumeOut = 0;
		}

		private string _Name ;
		private ConnectionTypes _Type;
        private	int	_Duration = 0 ;
		private	int	_VolumeIn = 0 ;
		private	int	_VolumeOut = 0 ;
		private	DateTime _Date ;
        private int _FirstDuration = 0;
		private int _FirstVolumeIn = 0 ;
		private int _FirstVolumeOut = 0 ;
		private int _PreviousDuration = 0 ;
		private int _PreviousVolumeIn = 0 ;
		private int _PreviousVolumeOut = 0 ;

		private long _MaximumRateIn = 0;
		private long _MaximumRateOut = 0;
	}

	/// <summary>
	/// Stores connection statistics records to a log file and returns statistics that are within a specified date range.
	/// </summary>
	public class ConnectionStatisticsManager
	{
		internal ConnectionStatisticsManager(string folderPath, string logName)
		{
			_StatisticsRecords = new ArrayList() ;
			_ConnectionsStatistics = new Hashtable();

			_FolderPath = folderPath;
			_LogName = logName;

			LoadStatistics();
			ResetFilters();
		}

		/// <summary>Gets or sets the connection types filter.</summary>
		/// <value>The connection types filter.</value>
		public ConnectionTypes ConnectionTypesFilter
		{
			get { return _ConnectionTypesFilter; }
			set { _ConnectionTypesFilter = value; }
		}

		/// <summary>Gets or sets the start date filter.</summary>
		/// <value>The start date filter.</value>
		public DateTime StartDateFilter
		{
			get { return _StartDateFilter; }
			set { _StartDateFilter = value; }
		}

		/// <summary>Gets or sets the end date filter.</summary>
		/// <value>The end date filter.</value>
		public DateTime EndDateFilter
		{
			get { return _EndDateFilter; }
			set { _EndDateFilter = value; }
		}

		/// <summary>
		/// Gets the names of the saved connection statistics.
		/// </summary>
		/// <returns>An array of saved connection statistics names</returns>
		public string [] GetLogFiles()
		{
			return Directory.GetFiles(_FolderPath, "*." + LogExtension);
		}

		/// <summary>
		/// Gets the connection statistics.
		/// </summary>
		/// <returns>The statistics that match the date and connection type filters.</returns>
		public ConnectionStatistics [] GetStatistics()
		{
			ArrayList statisticsList = new ArrayList() ;
			foreach (ConnectionStatistics statistics in _StatisticsRecords)
			{
				if (statistics.Date >= _StartDateFilter &&
					statistics.Date <= _EndDateFilter &&
					( statistics.Type & _ConnectionTypesFilter ) == statistics.Type)
				{
					statisticsList.Add(statistics) ;
				}
			}

			ConnectionStatistics [] stats = new ConnectionStatistics[statisticsList.Count] ;
			statisticsList.CopyTo(stats) ;

			return stats ;
		}

		/// <summary>Removes the statistics record.</summary>
		/// <param name="statisticsToRemove">The statistics to remove.</param>
		public void RemoveStatistics(ConnectionStatistics statisticsToRemove)
		{
			_StatisticsRecords.Remove(statisticsToRemove);
			SaveAllStatistics() ;
		}

		/// <summary>Resets the date and connection types filters.</summary>
		public void ResetFilters()
		{
			_StartDateFilter = DateTime.MinValue;
			_EndDateFilter = DateTime.MaxValue;

            // Reset connection types filter
            foreach (ConnectionTypes connectionType in
                Enum.GetValues(typeof(ConnectionTypes)))
            {
                // OR-ing every enum value builds a filter that admits all connection types. This
                // relies on the field starting at zero, which holds only on first use; a later
                // reset merely adds bits.
                _ConnectionTypesFilter |= connectionType;
            }
		}

        internal void Record(ConnectionProfile profile, int duration, int volumeIn, int volumeOut)
        {
            ConnectionStatistics statistics = null;

            // Verify if statistics were already created for this connection profile
            object storedStatistics = _ConnectionsStatistics[profile.Name];
            if (storedStatistics != null)
            {
                statistics = storedStatistics as ConnectionStatistics;
            }

            // If statistics don't exist, create an instance
            if (statistics == null)
            {
                statistics = new ConnectionStatistics();
                statistics.Date = DateTime.Now;
                statistics.Name = profile.Name;
                statistics.Type = profile.ApprovedNetworks;

                _ConnectionsStatistics[profile.Name] = statistics;
            }

            if (statistics != null)
            {
                // Volumes are set before Duration. Each setter shifts the current value into its
                // Previous field, so after this call the current and previous readings are paired
                // for the rate getters.
                statistics.VolumeIn = volumeIn;
                statistics.VolumeOut = volumeOut;
                statistics.Duration = duration;
            }
        }
			
        internal ConnectionStatistics FindStatistics(ConnectionProfile profile)
        {
            if (_ConnectionsStatistics.Count != 0 && profile != null)
			{
				object storedStatistics = _ConnectionsStatistics[profile.Name];
                if (storedStatistics != null)
                {
                    return storedStatistics as ConnectionStatistics;
                }
            }

            return null;
        }

		internal void CloseRunningStatistics(ConnectionProfile profile)
        {
            Log.LogInfo("CloseRunningConnectionStatistics: {0}.",
                new object[] { profile.Name });

			// Under the lock, the entry is removed from the running table, written to the log and
			// then kept in memory for GetStatistics.
			lock (_StatisticsLock)
			{
                ConnectionStatistics stat = FindStatistics(profile);
                if (stat != null)
				{
					_ConnectionsStatistics.Remove(profile.Name);
					try
					{
						AppendStatistics(stat);
					}
					catch (IOException ex)
					{
						// The record is still kept in memory; the caller's disconnection goes on.
						Log.LogError("{0} {1}", new object[] { ex.Message, ex.StackTrace });
					}
					_StatisticsRecords.Add(stat);
				}
			}
        }

        /// <summary>
		/// Read statistics from the file.
		/// </summary>
		protected internal void LoadStatistics()
		{
			string completeFilePath = _FolderPath;
			string completeFileName = _LogName + "." + LogExtension;
			completeFilePath = Path.Combine(completeFilePath, completeFileName);

			if (!File.Exists(completeFilePath))
			{
				return;
			}

			try
			{
				using (StreamReader sr = new StreamReader(completeFilePath))
				{
					while (sr.Peek() >= 0)
					{
						string str=sr.ReadLine() ;
						string [] values ;

						ConnectionStatistics statistics = new ConnectionStatistics() ;

						values = str.Split(';') ;
						// The ten numeric fields are the last ones; the fields before them are the
						// name, which may itself contain ';'.
						if (values.Length > 11)
						{
							string[] joined = new string[11];
							joined[0] = string.Join(";", values, 0, values.Length - 10);
							Array.Copy(values, values.Length - 10, joined, 1, 10);
							values = joined;
						}
						if (values.Length >= 1) { statistics.Name = values[0] ; }
						// The date is parsed with the invariant culture, matching the
						// invariant-culture string written by AppendStatistics; a parse failure
						// here is not an IOException and so is not caught.
						if (values.Length >= 2) { statistics.Type = (ConnectionTypes)Convert.ToInt32(values[1], CultureInfo.InvariantCulture) ; }
                        if (values.Length >= 3) { statistics.Date = DateTime.Parse(values[2], CultureInfo.InvariantCulture) ; }
						// Setting Duration, VolumeIn and VolumeOut here also moves the Previous
						// and First fields, but the First values are then overwritten from the
						// stored fields below.
						if (values.Length >= 4) { statistics.Duration = Convert.ToInt32(values[3], CultureInfo.InvariantCulture) ; }
						if (values.Length >= 5)	{ statistics.VolumeIn = Convert.ToInt32(values[4], CultureInfo.InvariantCulture) ; }
						if (values.Length >= 6)	{ statistics.VolumeOut = Convert.ToInt32(values[5], CultureInfo.InvariantCulture) ; }
                        if (values.Length >= 7) { statistics.FirstDuration = Convert.ToInt32(values[6], CultureInfo.InvariantCulture); }
						if (values.Length >= 8)	{ statistics.FirstVolumeIn = Convert.ToInt32(values[7], CultureInfo.InvariantCulture) ; }
						if (values.Length >= 9)	{ statistics.FirstVolumeOut = Convert.ToInt32(values[8], CultureInfo.InvariantCulture) ; }
						if (values.Length >= 10) { statistics.MaximumRateIn = Convert.ToInt32(values[9], CultureInfo.InvariantCulture) ; }
						// A line becomes a record only when it has at least 11 fields, so shorter
						// or truncated lines are read and then dropped.
						if (values.Length >= 11) { statistics.MaximumRateOut = Convert.ToInt32(values[10], CultureInfo.InvariantCulture) ;
							_StatisticsRecords.Add( statistics );
						}
					}
				}
			}
			catch(IOException)
			{
			}
        }

		/// <summary>
		/// Write statistics to the file.
		/// </summary>
		protected internal void SaveAllStatistics()
		{
			string completeFilePath = _FolderPath;
			string completeFileName = _LogName + "." + LogExtension;
			completeFilePath = Path.Combine(completeFilePath, completeFileName);

			try
			{
				if (File.Exists(completeFilePath))
				{
					// The log is rebuilt by deleting it and appending every remaining record. If
					// an append fails, the IOException from AppendStatistics is passed on to the
					// caller.
					File.Delete(completeFilePath);
				}

				foreach (ConnectionStatistics statistics in _StatisticsRecords)
				{
				    AppendStatistics(statistics);
				}
			}
			catch(IOException)
			{
				throw new IOException();
			}
		}

		/// <summary>
		/// Save statistics to the file.
		/// </summary>
		protected internal void AppendStatistics(ConnectionStatistics statisticsToSave)
		{
			// This logs statisticsToSave.Name before the null check below, so a null argument
			// throws here.
			Log.LogInfo("SaveConnectionStatistics: {0}.",
                new object[] { statisticsToSave.Name });

			if (null == statisticsToSave)
			{
				return;
			}

			string completeFilePath = _FolderPath;
			string completeFileName = _LogName + "." + LogExtension;
			completeFilePath = Path.Combine(completeFilePath, completeFileName);

			try
			{
				// The log is opened in append mode, so each call adds one line and creates the
				// file if needed.
				StreamWriter sw = new StreamWriter(completeFilePath,true) ;
                try
				{
                    // The fields are joined with ';'. A name containing ';' spans several fields,
                    // which LoadStatistics joins back.
                    string line = string.Format(CultureInfo.CurrentCulture,
                        "{0};{1};{2};{3};{4};{5};{6};{7};{8};{9};{10}",
                        statisticsToSave.Name,
                        (int)statisticsToSave.Type,
                        statisticsToSave.Date.ToString(CultureInfo.InvariantCulture),
                        statisticsToSave.Duration,
                        statisticsToSave.VolumeIn,
                        statisticsToSave.VolumeOut,
                        statisticsToSave.FirstDuration,
                        statisticsToSave.FirstVolumeIn,
                        statisticsToSave.FirstVolumeOut,
                        statisticsToSave.MaximumRateIn,
                        statisticsToSave.MaximumRateOut);

                    if (Log.IsDebug) { Log.LogDebug(line); }

					sw.WriteLine(line);
				}
				finally
				{
					if (sw != null) { ((IDisposable)sw).Dispose() ; }
				}
			}
			catch(IOException)
			{
				throw;
			}
		}

		private string _FolderPath;
		private string _LogName;
		private ConnectionTypes _ConnectionTypesFilter;
		private ArrayList _StatisticsRecords;
		private Hashtable _ConnectionsStatistics;
		private DateTime _StartDateFilter = DateTime.Now;
		private DateTime _EndDateFilter = DateTime.Now;
		private object _StatisticsLock = new object();

        private static string LogExtension = "log";
	}
}
