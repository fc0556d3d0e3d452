/*
 * Holds the program's settings as plain get/set properties over private fields: a phone format, a
 * phone prefix filter, a username and password, a save-only-with-phone flag, three min/max
 * interval pairs and a URL filter. The constructor fills in every default, drawing the three
 * string defaults from Module1.SERT calls and setting each interval pair to 1 and 5.
 */
using System.Diagnostics;

namespace Obsalin
{
	public class AppSettings
	{
		/// <summary>
		/// Each backing field is hidden from debugger variable windows, so inspecting an instance
		/// shows only the properties, which return the same values.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string phoneFormat;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string filterPhoneInitial;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string username;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string password;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool isSaveOnlyHasPhone;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int intervalListMin;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int intervalListMax;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int intervalNextPageMin;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int intervalNextPageMax;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int intervalDetailMin;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int intervalDetailMax;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string filterUrls;
		public string PhoneFormat
		{
			get => 
				phoneFormat;
			set => 
				phoneFormat = value;
		}
		public string FilterPhoneInitial
		{
			get => 
				filterPhoneInitial;
			set => 
				filterPhoneInitial = value;
		}
		public string Username
		{
			get => 
				username;
			set => 
				username = value;
		}
		public string Password
		{
			get => 
				password;
			set => 
				password = value;
		}
		public bool IsSaveOnlyHasPhone
		{
			get => 
				isSaveOnlyHasPhone;
			set => 
				isSaveOnlyHasPhone = value;
		}
		/// <summary>
		/// Each Min/Max pair bounds one interval; the setters accept any int, so the order within a
		/// pair is not enforced here.
		/// </summary>
		public int IntervalListMin
		{
			get => 
				intervalListMin;
			set => 
				intervalListMin = value;
		}
		public int IntervalListMax
		{
			get => 
				intervalListMax;
			set => 
				intervalListMax = value;
		}
		public int IntervalNextPageMin
		{
			get => 
				intervalNextPageMin;
			set => 
				intervalNextPageMin = value;
		}
		public int IntervalNextPageMax
		{
			get => 
				intervalNextPageMax;
			set => 
				intervalNextPageMax = value;
		}
		public int IntervalDetailMin
		{
			get => 
				intervalDetailMin;
			set => 
				intervalDetailMin = value;
		}
		public int IntervalDetailMax
		{
			get => 
				intervalDetailMax;
			set => 
				intervalDetailMax = value;
		}
		public string FilterUrls
		{
			get => 
				filterUrls;
			set => 
				filterUrls = value;
		}

		/// <summary>
		/// String defaults come from Module1.SERT rather than literals, so changing them means
		/// changing those calls' arguments.
		/// </summary>
		public AppSettings()
		{
			PhoneFormat = Module1.SERT("", 2101312150);
			FilterPhoneInitial = Module1.SERT("浥浭浮", 265252182);
			IsSaveOnlyHasPhone = false;
			IntervalListMin = 1;
			IntervalListMax = 5;
			IntervalNextPageMin = 1;
			IntervalNextPageMax = 5;
			IntervalDetailMin = 1;
			IntervalDetailMax = 5;
			FilterUrls = Module1.SERT("", 1113054132);
		}
	}
}
