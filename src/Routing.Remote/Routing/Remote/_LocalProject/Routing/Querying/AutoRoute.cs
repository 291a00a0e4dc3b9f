namespace PRIRORA.Routing.Remote.Querying
{
	using PRIRORA.IONet;
	using System.Runtime.Serialization;

	[DataContract]
	public class AutoRoute
	{
		public static AutoRoute Empty = new AutoRoute();

		public AutoRoute()
		{
			this.Subject = Address.FullyMasked;
			this.Target = Address.FullyMasked;
		}

		public AutoRoute(Address subject, Address target)
		{
			this.Subject = subject;
			this.Target = target;
		}

		[DataMember]
		public Address Subject
		{
			get;
			private set;
		}

		[DataMember]
		public Address Target
		{
			get;
			private set;
		}
	}
}
