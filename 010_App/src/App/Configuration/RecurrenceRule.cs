/*
 * Parses a compact recurrence string such as "W2 MO WE #10" into a kind, an interval and
 * kind-specific fields, exposed through read-only properties. The constructor reads the leading
 * letters and interval, then hands the rest to one kind-specific parser. Each parser fills
 * protected fields and returns the unconsumed text for ParseEnd, which sets the end condition. Any
 * token a parser rejects sets RuleKind back to Undefined (0), which callers must check, since
 * other fields may already hold partial values.
 */
using System;
using System.Text.RegularExpressions;

namespace App.Configuration
{
	public class RecurrenceRule
	{
		#region Constructeurs
		#region Constantes

		public const int Undefined	= 0;
		public const int Daily		= 1; 
		public const int Weekly		= 2; 
		public const int MonthlyByPosition		= 3; 
		public const int Yearly		= 4; 

		/// <summary>
		/// These are single-bit flags, so several days combine in WeekdayMask; for example,
		/// Monday|Wednesday is 5.
		/// </summary>
		public const int Monday		= 1; 
		public const int Tuesday		= 2;
		public const int Wednesday		= 4;
		public const int Thursday		= 8;
		public const int Friday		= 16;
		public const int Saturday		= 32;
		public const int Sunday		= 64;

		public enum WeekOrdinal
		{
			First	= 1,
			Second	= 2,
			Third	= 3,
			Fourth	= 4,
			Last	= 5
		}
		#endregion //constantes

		public RecurrenceRule(string iStr)
		{
			// A string that does not start with uppercase letters followed by digits leaves every
			// field 0, which is Undefined. An interval too large for an int makes Int32.Parse
			// throw.
			Match m = System.Text.RegularExpressions.Regex.Match(iStr, @"^(?<kind>[A-Z]+)(?<interval>\d+)\s*(?<left>.*)$");
			if ( m.Success )
			{
				string s = m.Groups["kind"].Value ;
				IntervalValue = Int32.Parse( m.Groups["interval"].Value );
				string s1 = m.Groups["left"].Value;
				switch(s)
				{
					case "D":
						RuleKind = Daily ;
						ParseEnd(s1) ;
						break ;
					case "W":
						RuleKind = Weekly ;
						s1 = ParseWeekdays(s1) ;
						ParseEnd(s1) ;
						break ;
					case "MP":
						RuleKind = MonthlyByPosition ;
						s1 = ParseNthWeekday(s1) ;
						ParseEnd(s1) ;
						break ;
					// MP and MD share MonthlyByPosition. They differ only in whether NthWeek and
					// WeekdayMask or MonthDay get filled.
					case "MD":
						RuleKind = MonthlyByPosition ;
						s1 = ParseMonthDay(s1) ;
						ParseEnd(s1) ;
						break ;

					case "YM":
						RuleKind = Yearly ;
						s1 = ParseMonths(s1) ;
						ParseEnd(s1) ;
						break ;
					case "YD":
						RuleKind = Yearly ;
						s1 = ParseYearDay(s1) ;
						ParseEnd(s1) ;
						break ;
					default:
						RuleKind = 0 ;
						break ;
				}
			}
		}
		#endregion

		#region iMembers
		protected int RuleKind ;	// Daily, Weekly, MonthlyByPosition, Yearly
		protected int IntervalValue ;	// nb d'unité de temps entre déclenchements.
		protected int DurationCount ;	// 0 : sans fin, -1 : jusqu'à UntilDate, n : nb de récurrences
		protected DateTime UntilDate ; 
		protected int WeekdayMask ;	// mix of Monday .. Sunday
		protected int NthWeek ;	// -5 .. 5 (occurrence of the weekday in the month) like 5 for the 5th tu of the month
		protected int MonthDay ;	// 1 .. 31 for month
		protected int YearDay ;	// 1 .. 365 (366 in leap year)
		protected int MonthMask ;	// mix of m .. 1,2,4,16 bits tab for each months
		#endregion
		public int Kind
		{
			get
			{
				return RuleKind;
			}
		}

		public int Interval 
		{
			get
			{
				return IntervalValue;
			}
		}

		public int Duration 
		{
			get
			{
				return DurationCount;
			}
		}
	
		public DateTime DurationDate
		{
			get
			{
				return UntilDate;
			}
		}

		public int DaysOfWeek 
		{
			get
			{
				return WeekdayMask;
			}
		}

		public int DayNumber
		{
			get
			{
				return NthWeek;
			}
		}

		public int DayOfMonth
		{
			get
			{
				return MonthDay;
			}
		}

		public int DayOfYear 
		{
			get
			{
				return YearDay;
			}
		}

		public int Monthes 
		{
			get
			{
				return MonthMask;
			}
		}



		#region  Day parsing 
		protected int ToWeekdayFlag(string iStr)
		{
			switch(iStr)
			{
				case "MO":
					return Monday;
				case "TU":
					return Tuesday ;
				case "WE":
					return Wednesday ;
				case "TH":
					return Thursday ;
				case "FR":
					return Friday ;
				case "SA":
					return Saturday ;
				case "SU":
					return Sunday ;
				default:
					return 0 ;
			}
		}

		protected string ParseWeekdays(string iStr )
		{
			// Consumes two-letter codes while the text starts with one. "MO WE #10" ORs 1 and 4
			// into a mask of 5 and returns "#10". A repeated day ORs harmlessly, while an unknown
			// pair such as "XX" makes the rule Undefined.
			for(Match m = Regex.Match(iStr, @"^(?<dow>[A-Z][A-Z])\s*(?<left>.*)$") ; m.Success ; m = Regex.Match(iStr, @"^(?<dow>[A-Z][A-Z])\s*(?<left>.*)$") )
			{
				int i = ToWeekdayFlag( m.Groups["dow"].Value ) ;
				if( i == 0)
				{
					RuleKind = 0 ;
					return "" ;
				}
				WeekdayMask |= i ;
				iStr = m.Groups["left"].Value ;
			}

			return iStr;
		}
		
 
		//2. avec position 2+ ou 4-
		protected string ParseNthWeekday(string iStr)
		{
			// Each pair is a digit and sign, whitespace, then a day. "2+ MO" is swapped to "+2",
			// so NthWeek is 2, and "4- FR" gives -4. Later pairs overwrite NthWeek and WeekdayMask
			// rather than combining, so the last pair wins.
			for(Match m = Regex.Match(iStr, @"^(?<dn>[1-5][+\-])\s+(?<dow>[A-Z][A-Z])\s*(?<left>.*)$");
				m.Success; m = Regex.Match(iStr, @"^(?<dn>[1-5][+\-])\s+(?<dow>[A-Z][A-Z])\s*(?<left>.*)$") )
			{
							
				//extrait numéro d'occurence
				NthWeek = Int32.Parse( m.Groups["dn"].Value.Substring(1) 
								+ m.Groups["dn"].Value.Substring(0,1) );
				//extrait jour de la semaine
				WeekdayMask = ToWeekdayFlag( m.Groups["dow"].Value ) ;
				if( WeekdayMask == 0)
				{
					RuleKind = 0;
					return "";
				}

				iStr = m.Groups["left"].Value ;
			}
			return iStr;
		}
	
		//1. avec jour du mois de 1 à 31
		protected string ParseMonthDay(string iStr) 
		{
			// Takes one or two leading digits. With none, MonthDay stays 0 and the whole text goes
			// on to ParseEnd.
			Match m = Regex.Match(iStr, @"^(?<day>[0-3]?[0-9])\s*(?<left>.*)$");
			if( m.Success )
			{
				MonthDay = Int32.Parse( m.Groups["day"].Value );

				iStr = m.Groups["left"].Value;
			}

			return iStr;
		}



		protected string ParseMonths(string iStr)
		{
			// The space appended for the first match lets a final month with no trailing
			// whitespace satisfy \s+, and it stays in the remainder. "1 6" sets bits 0 and 5, a
			// mask of 33.
			for(Match m = Regex.Match(iStr+" ", "^(?<month>[0-1]?[0-9])\\s+(?<left>.*)$") ;
				m.Success; m = Regex.Match(iStr, "^(?<month>[0-1]?[0-9])\\s+(?<left>.*)$")  )
			{
				int i = Int32.Parse( m.Groups["month"].Value );
				// The pattern allows 0 to 19, so months outside 1..12 are rejected here.
				if( i <= 0 || i > 12 )
				{
					RuleKind = 0 ;
					return "" ;
				}
				MonthMask |= (1<< (i-1)) ;

				iStr = m.Groups["left"].Value;
			}
			return iStr;
		}

		protected string ParseYearDay(string iStr)
		{
			// Each token has one to three digits, and later numbers overwrite earlier ones, so
			// only the last is kept and range-checked below. With no number, YearDay stays 0 and
			// the rule becomes Undefined.
			for(Match m = Regex.Match(iStr, @"^(?<day>[0-3]?[0-9]?[0-9])\s*(?<left>.*)$");
				m.Success; m = Regex.Match(iStr, @"^(?<day>[0-3]?[0-9]?[0-9])\s*(?<left>.*)$") )
			{
				YearDay = Int32.Parse( m.Groups["day"].Value );
				iStr = m.Groups["left"].Value;
			}

			if( YearDay <=0 ||YearDay > 366  )
			{
				RuleKind = 0 ;
				return "" ;
			}
			return iStr;
		}


		protected void ParseEnd(string iStr)
		{
			//regExp pour vide arret infini 
			Match m = Regex.Match(iStr, @"^\s*$");
			// Blank leftover text means no end, so DurationCount is 0.
			if( m.Success )
			{
				DurationCount = 0;
				return ;
			}

			//regexp pour un nb de  récurrence ou une date attendue
			m = Regex.Match(iStr, @"^#(?<duration>\d+)");
			// A '#' with a count ends the rule after that many occurrences; text after the digits
			// is ignored.
			if( m.Success )
			{
				DurationCount = Int32.Parse( m.Groups["duration"].Value );
				return ;
			}
				
			//regexp date aaaa mm jj 
			m = Regex.Match(iStr, @"^(?<y>\d\d\d\d)[^\d]*(?<m>\d\d)[^\d]*(?<d>\d\d)");
			// The date is four, two and two digits with any non-digit separators, such as dashes
			// or spaces. Only the start must match. Year 0 is rejected before DaysInMonth, which
			// would throw for it.
			if ( m.Success )
			{
				// An impossible date such as month 13 falls through and makes the rule Undefined.
				int year = Int32.Parse(m.Groups["y"].Value);
				int month = Int32.Parse(m.Groups["m"].Value);
				int day = Int32.Parse(m.Groups["d"].Value);
				if( year >= 1 && month >= 1 && month <= 12 && day >= 1 && day <= DateTime.DaysInMonth(year, month) )
				{
					DurationCount = -1 ;
					UntilDate = new System.DateTime(year, month, day , 0,0,0) ;
					return ;
				}
			}
	
			// Any other leftover text, including an impossible date, invalidates the whole rule.
			RuleKind = 0 ;
			return;

		}

		#endregion //parsing
	}
}
