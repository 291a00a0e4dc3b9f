/*
 * Serializable pair of a subject Address and a target Address. Empty and the parameterless
 * constructor set both to Address.FullyMasked, and the private setters fix both values once they
 * are built.
 */
namespace PRIRORA.Routing.Remote.Querying
{
	using PRIRORA.IONet;
	using ProtoBuf;
	using System.Runtime.Serialization;

	[DataContract]
	[ProtoContract]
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

		[ProtoMember(1), DataMember]
		public Address Subject
		{
			get;
			private set;
		}

		[ProtoMember(2), DataMember]
		public Address Target
		{
			get;
			private set;
		}
	}
}
