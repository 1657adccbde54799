namespace TrafficDataLibs.BusLibs {
	public enum company_id {

		None = 0,

		/// <summary>
		/// Each value is a bit pattern. NLB (352) sets the bits of LWB (256) and KMB (64), plus 32.
		/// </summary>
		KMB = 0b_00000000_00000000_00000000_01000000,
		CTB = 0b_00000000_00000000_00000000_00010000,
		LWB = 0b_00000000_00000000_00000001_00000000,
		NLB = 0b_00000000_00000000_00000001_01100000,

		// Companies with no reader here; their names serve as resource keys.
		NWFB = 0b_00000000_00000000_00000010_00000000,
		SUNB = 0b_00000000_00000000_00000100_00000000,
		// Another company: the map helper's name (016); its own value, since RTRes.Get reads names.
		OTH = 0b_00000000_00000000_00001000_00000000,

		// Other names the files use for None.
		NONE = None, none = None, Null = None, NULL = None, Unknown = None,

	};
}
