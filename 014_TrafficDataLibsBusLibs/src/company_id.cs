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

	};
}
