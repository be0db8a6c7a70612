using System.Collections;

public static class DnVipSystemHelper
{
	// The bits of the flag, bit 0 first.
	public static BitArray ToBitArray( int nFlag )
	{
		return new BitArray( new int[] { nFlag } );
	}
}
