/*
 * Cleans something by wiping it repeatedly in fixed-size blocks.
 */
using CYCore;

namespace CYDebris{
	public interface IWipeable{
        CleanResults clean(int wipe_times, int block_size);

	}
}
