using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using ClassLibs;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace TrafficDataLibs.BusLibs {
	/// <summary>
	/// None is 0, so a default or unset value reads as no direction. Inbound is 1 and outbound is
	/// 2, so reordering the members changes any stored integer values.
	/// </summary>
	public enum direction {

		/// <summary>
		/// No <see cref="direction"/>.
		/// </summary>
		None,

		/// <summary>
		/// A direction which represents going towards a major stop (alternative term: "Towards ..."); the destination in such case is the major stop.<br/><br/>
		/// <inheritdoc cref="direction.outbound"/>
		/// </summary>
		inbound,

		/// <summary>
		/// A direction which represents going away from a major stop (alternative term: "From ..."); the destination in such case is that remote, last stop on the bus's route.<br/><br/>
		/// A major stop can be a: <br/>
		/// -Bus terminus<br/>
		/// -Train station<br/>
		/// -Other major point that is big enough<br/>
		/// (as of 30/08/2023) A <see cref="company_id"/> suited for this direction: <see cref="company_id.KMB"/>
		/// </summary>
		outbound,

		// Other names the files use for None.
		NULL = None, NONE = None, none = None, Error = None,

	};
}
