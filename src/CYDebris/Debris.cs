using System;
using Util;
using Util.FileClorox;
using CYCore;

namespace CYDebris
{
	/// <summary>
	/// Base class for a set of debris that can be cleaned.
	/// </summary>
	public abstract class Debris
	{
		#region Private Fields
		/// <summary>
		/// A FileClorox object is used to perform actual file clean-up.
		/// </summary>
		protected FileClorox SecureDelete;
		#endregion Private Fields

		#region Abstract
		/// <summary>
		/// Returns the total number of debris blocks to clean.
		/// </summary>
		public abstract int Total
		{
			get;
		}

		/// <summary>
		/// Performs a regular clean of the debris, deleting any leftover
		/// or forgotten about files.
		/// </summary>
		/// <returns>A CleanResults object containing detailed information about the clean</returns>
		public abstract CleanResults clean();
		#endregion Abstract


		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public Debris()
		{
			SecureDelete = new FileClorox();
			skip_wipe = false;
		}
		#endregion Constructor

		#region Public Methods

		/// <summary>
		/// Sets a flag indicating whether the next wiping process should be skipped.
		/// </summary>
		public virtual void skipWipe()
		{
			skip_wipe = true;
		}
		#endregion Public Methods

		#region Protected Methods
		/// <summary>
		/// Securely deletes a set of files, one block of files at a time.
		/// </summary>
		/// <param name="files">the paths of the files to clean out</param>
		/// <param name="wipe_times">how many times each block should be complety overwritten</param>
		/// <param name="block_size">the maximum number of files securely deleted at a time</param>
		/// <returns>a CloroxResults object detailing the cleaning process</returns>
		protected virtual CloroxResults wipe(ref string[] files, int wipe_times, int block_size)
		{
			CloroxResults overall_files_bleaches = new CloroxResults();

			// Get the block details
			BlockDetails details = this.convertToBlockSize(ref files, block_size);
			// start is the index in files of the first path in the current block; it advances by
			// each block's size so blocks never overlap.
			int start = 0;
			int local_block_size = 0;

			// Example: 10 files with block_size 4 gives 3 blocks of 4, 4 and 2 files.
			for(int curBlock = 0; curBlock < details.BlocksNeeded; curBlock++)
			{
				// If we skip the wipe, reset the flag, and break out
				if(this.skip_wipe)
				{
					// The flag is cleared before breaking, so a skip request stops only the wipe
					// in progress and the next call to wipe runs normally.
					this.skip_wipe = false;
					break;
				}

				// If it's the last block, and there's a remainder, we need to cover the remaining files 
				local_block_size = ((curBlock == details.BlocksNeeded - 1) &&	// if this is the last block...
					(details.Remainder > 0))?									// ... and there is a remainder...
					details.Remainder:											// then the block size is the remainder, 
					block_size;													// else the block size is the set block size

				// Actually do the bleaching...
				overall_files_bleaches.add(
					new CloroxResults(
					SecureDelete.bleach(files, start, local_block_size, wipe_times)));
				// Raised once per finished block, with null arguments, so listeners can count
				// progress against BlocksNeeded.
				this.OnAdvanceBlock(null);
				start += local_block_size;
			}
			return (overall_files_bleaches);
		}

		/// <summary>
		/// Converts a set of files to a specific block size.
		/// </summary>
		/// <param name="files">a set of file paths to delete</param>
		/// <param name="block_size">the maximum number of files at a time</param>
		private BlockDetails convertToBlockSize(ref string[] files, int block_size)
		{
			double dFileCount = files.Length;
			double dBlockSize = block_size;
			// Ceiling makes a partial block count as a whole one: 10 files in blocks of 4 is 2.5,
			// rounded up to 3. A block_size of zero makes the modulo below throw.
			int nBlocksNeeded = (int)Math.Ceiling(dFileCount/dBlockSize);
			// Remainder is zero when the files divide evenly, in which case the last block uses
			// the full block_size.
			int nRemainder = files.Length % block_size;
			return(new BlockDetails(nBlocksNeeded, nRemainder));
		}
		#endregion Protected Methods


		#region Events
		/// <summary>
		/// This event results from the completion of securely deleting a block of files.
		/// </summary>
		public event EventHandler AdvanceBlock;

		/// <summary>
		/// Execute the event handler for AdvanceBlock
		/// </summary>
		/// <param name="e">the arguments to the event</param>
		protected virtual void OnAdvanceBlock(EventArgs e) 
		{ 
			if (AdvanceBlock != null) 
				AdvanceBlock(this, e); 
		} 
		#endregion Events

		#region Private Global Declarations
		/// <summary>
		/// A flag indicating whether to skip the next secure deletion block.
		/// </summary>
		protected bool skip_wipe;
		#endregion Private Global Declarations

	}// end of class

	/// <summary>
	/// Result of splitting a file list into blocks: how many blocks and how many files fall in the
	/// last, partial one.
	/// </summary>
	public struct BlockDetails
	{
		private int blocks_needed;
		private int remainder;

		public BlockDetails(int blocks_needed, int remainder)
		{
			this.blocks_needed = blocks_needed;
			this.remainder = remainder;
		}

		public int BlocksNeeded 
		{
			get { return blocks_needed; }
		}

		public int Remainder 
		{
			get { return remainder; }
		}
	}
}// end-of-namespace
