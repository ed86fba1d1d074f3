/*
 * Holds one release profile's settings as plain string properties: profile and client identity,
 * SQL Server data source and login, release server and package path, and proxy options, plus a
 * nested class of constants naming each property.
 */
using Zenvedex.nTier.Framework.Shared.Communication;
using Zenvedex.nTier.Framework.Shared;

namespace Zenvedex.ReleaseManager.Client.DTO
{
	public class ReleaseProfileDTO: DTOBase
	{
		#region Public Members
		#region Properties
		public string ProfileName { get; set; }
		public string ClientID { get; set; }
		public string DataSourceName { get; set; }
		public string SQLServerUserName { get; set; }
		public string SQLServerUserPassword { get; set; }
		public string ReleaseServer { get; set; }
		public string PackagePath { get; set; }
		/// <summary>
		/// The proxy switches are strings rather than booleans, and nothing here parses or
		/// validates them.
		/// </summary>
		public string UseProxy { get; set; }
		public string AutoDetectProxy { get; set; }
		public string UserProxyAuth { get; set; }
		public string ProxyServer { get; set; }
		/// <summary>
		/// The port is a string with no numeric or range check.
		/// </summary>
		public string ProxyPort { get; set; }
		public string ProxyUserName { get; set; }
		public string ProxyUserPassword { get; set; }
		#endregion

		#region MemberNames
		/// <summary>
		/// The new modifier hides ObjectBase.MemberNames, while inheriting from it keeps the base
		/// constants reachable through this class.
		/// </summary>
		public new class MemberNames : ObjectBase.MemberNames
		{
			/// <summary>
			/// Each constant equals its property's name exactly, so renaming a property means
			/// updating its constant too.
			/// </summary>
			public const string ProfileName = "ProfileName";
			public const string ClientID = "ClientID";
			public const string DataSourceName = "DataSourceName";
			public const string SQLServerUserName = "SQLServerUserName";
			public const string SQLServerUserPassword = "SQLServerUserPassword";
			public const string ReleaseServer = "ReleaseServer";
			public const string PackagePath = "PackagePath";
			public const string UseProxy = "UseProxy";
			public const string AutoDetectProxy = "AutoDetectProxy";
			public const string UserProxyAuth = "UserProxyAuth";
			public const string ProxyServer = "ProxyServer";
			public const string ProxyPort = "ProxyPort";
			public const string ProxyUserName = "ProxyUserName";
			public const string ProxyUserPassword = "ProxyUserPassword";
		}
		#endregion
		#endregion
	}
}
