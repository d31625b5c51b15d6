using System;
using System.IO;
using System.Threading;

namespace Util.FileClorox
{

	/// <summary>
	/// Securely deletes files by overwriting their contents with zeros, 
	/// ones or random bytes.
	/// </summary>
	public partial class FileClorox
	{
		/// <summary>
		/// Amount of time to sleep (in milliseconds) in between phases.  The default
		/// is 100ms (0.1s).
		/// </summary>
		private const int DEFAULT_DELAY = 100;

		/// <summary>
		/// Name is set empty here and is not read anywhere in this class.
		/// </summary>
		public String Name;

		/// <summary>
		/// Byte value of zero.
		/// </summary>
		private const byte ZEROS_BYTE = 0;
		/// <summary>
		/// Byte value of all ones.
		/// </summary>
		private const byte ONES_BYTE = 0xff;
		/// <summary>
		/// Size of each individual read and write buffer (in bytes).
		/// </summary>
		private const int READ_BUFFER_SIZE = 1024;
		/// <summary>
		/// Number of read buffers in each phase.
		/// </summary>
		private const int BYTE_ARRAY_SIZE = 1024;

		/// <summary>
		/// The pre-instantiated array of zeroes that is used when executing the 
		/// ZEROS wipe phase, so that no data has to be generated for it.
		/// </summary>
		private readonly byte[] zeroes_array;
		/// <summary>
		/// The pre-instantiated array of ones that is used when executing the 
		/// ONES wipe phase, so that no data has to be generated for it.
		/// </summary>
		private readonly byte[] ones_array;

		/// <summary>
		/// The system's holder of the amount of time to sleep between phases.
		/// </summary>
		protected Mutex delay_mutex;
		/// <summary>
		/// Protected storage of the delay holder (<in milliseconds>).
		/// </summary>
		protected int delay;

		/// <summary>
		/// A pseudorandom number generator to generate data to write to the 
		/// disk.
		/// </summary>
		protected Random random;
		/// <summary>
		/// The default number of times to overwrite each file with random data 
		/// (phases).  The default is three times.
		/// </summary>
		protected int m_defaultWipes;

		/// <summary>
		/// The amount of time to sleep (in milliseconds) in between phases.  The 
		/// default is 100ms (0.1s).
		/// </summary>
		public int CycleDelay
		{
			get { return delay; }
			set
			{
				this.delay_mutex.WaitOne();
				this.delay = value;
				this.delay_mutex.ReleaseMutex();
			}
		}

		/// <summary>
		/// The default number of times to overwrite each file with random data 
		/// (phases).  The default is three times.
		/// </summary>
		public int DefaultWipes
		{
			get { return m_defaultWipes; }
			set 
			{ 
				if ( value <= 0 )
				{
					throw new System.ArgumentException("must be > 0","DefaultWipes");
				}
				m_defaultWipes = value; 
			}
		}

		#region File Events
		/// <summary>
		/// This event is meant for a file that, due to a bad filename, can't be found.
		/// </summary>
		public event System.EventHandler e_FileBadPath;

		/// <summary>
		/// This event is meant for a problem writing to a file, due to incorrect
		/// permissions.
		/// </summary>
		public event System.EventHandler e_FileBadPermissions;

		/// <summary>
		/// This event is meant for an error while trying to execute the secure 
		/// deletion process.
		/// </summary>
		public event System.EventHandler e_FileMiscError;

		/// <summary>
		/// This event is meant for a file that has achieved its specific number 
		/// (argument-based) of secure deletion passes.
		/// </summary>
		public event System.EventHandler e_FileCompleted;
		#endregion

		#region Generic Events
		/// <summary>
		/// This event is meant for the start of cleaning a particular file.
		/// </summary>
		public event System.EventHandler e_BleachingStarting;

		/// <summary>
		/// This event is meant for the end of cleaning a particular file.
		/// </summary>
		public event System.EventHandler e_BleachingCompleted;

		#endregion

		/// <summary>
		/// The default constructor for FileClorox, it uses the default delay
		/// cycle <see cref="DEFAULT_DELAY"/> as the delay holder's value.
		/// </summary>
		public FileClorox() : this(DEFAULT_DELAY) { }

		/// <summary>
		/// Builds a new FileClorox object, specifying the amount of delay between
		/// each cycle in secure deletion of a file.  The delay is in milliseconds.
		/// </summary>
		/// <param name="cycle_delay">
		///		The amount of time to sleep (in milliseconds) in between phases.  The 
		///		default is 100ms (0.1s).
		/// </param>
		public FileClorox(int cycle_delay)
		{
			// A named mutex is visible system-wide, so every FileClorox in any process shares this
			// one lock for setting the delay.
			this.delay_mutex = new Mutex(false, "phase delay");
			this.CycleDelay = cycle_delay;
			// Seeded from the clock; two instances created within the same tick produce the same
			// random stream.
			this.random = new Random((int) DateTime.Now.Ticks);
			// Set through the property so the greater-than-zero check applies here as well.
			this.DefaultWipes = 3;
			this.Name = String.Empty;

			// Instantiate zeros & ones arrays of READ_BUFFER_SIZE bytes in length.
			this.zeroes_array = new byte[READ_BUFFER_SIZE];
			this.ones_array = new byte[READ_BUFFER_SIZE];
			for(int i = 0; i < READ_BUFFER_SIZE; i++) 
			{
				this.zeroes_array[i] = ZEROS_BYTE;
				this.ones_array[i] = ONES_BYTE;
			}
		}

		/// <summary>
		/// Executes a full secure deleting run on a set of files.  This uses 
		/// <see cref="DefaultWipes"/> to dictate how many times each block of files
		/// should be completely overwritten.
		/// </summary>
		/// <param name="files">The fully-qualified paths to the files to securely delete.</param>
		/// <returns>
		///		The results of the secure deletion attempt on the files, as a
		///		CloroxResults object.
		/// </returns>
		public CloroxResults bleach(String[] files)
		{
			if (files == null)
				throw new System.ArgumentNullException("files");

			// Covers the whole array in one call using the current DefaultWipes.
			return this.bleach(
				files, 0, files.Length, DefaultWipes);
		}


		/// <summary>
		/// Executes a full secure deleting run on a set of files.  
		/// </summary>
		/// <param name="files">The fully-qualified paths to the files to securely delete.</param>
		/// <param name="times">The number of times to pass over each block of files.</param>
		/// <returns>
		///		The results of the secure deletion attempt on the files, as a
		///		CloroxResults object.
		/// </returns>
		public CloroxResults bleach(String[] files, int times)
		{
			if (files == null)
				throw new System.ArgumentNullException("files");

			return this.bleach(
				files, 0, files.Length, times);
		}

		/// <summary>
		/// Verifies whether the given file (filename parameter) has the desired
		/// wipe phase in it.
		/// </summary>
		/// <param name="filename">The name of the secure-deletable file.</param>
		/// <param name="phase">The secure-deletion phase to verify 'phase'.</param>
		/// <returns>
		///		<c>TRUE</c> if and only if the file has the desired phase verified
		///		in it, <c>FALSE</c> otherwise.
		/// </returns>
		public bool filePhaseVerified(String filename, CloroxCycle phase)
		{
			bool verified;
			// FileMode.Open throws if the file is missing. The stream is opened read and write
			// because the overload below rejects streams that cannot write.
			FileStream fs = File.Open(filename, FileMode.Open);

			// The stream is closed even if verification throws.
			try { verified = this.filePhaseVerified(fs, 0, fs.Length, phase); }
			finally { try { fs.Close(); } catch (Exception) { } }
			return (verified);
		}

		/// <summary>
		/// Verifies whether the given file (filename parameter) has the desired
		/// wipe phase in it.
		/// </summary>
		/// <param name="filename">The name of the secure-deletable file.</param>
		/// <param name="offset">The initial offet of the secure-deletable file to verify from.</param>
		/// <param name="length">The length to verify data phase from the given offset.</param>
		/// <param name="phase">The secure-deletion phase to verify 'phase'.</param>
		/// <returns>
		///		<c>TRUE</c> if and only if the file has the desired phase verified
		///		in it, <c>FALSE</c> otherwise.
		/// </returns>
		public bool filePhaseVerified(String filename, long offset, long length, CloroxCycle phase)
		{
			bool verified;
			FileStream fs = File.Open(filename, FileMode.Open);

			try { verified = this.filePhaseVerified(fs, offset, length, phase); }
			finally { try { fs.Close(); } catch (Exception) { } }
			return (verified);
		}
		
		/// <summary>
		/// Verifies whether the given file resource (fs parameter) has the desired
		/// wipe phase in it.
		/// </summary>
		/// <param name="fs">The secure-deletable file resource.</param>
		/// <param name="offset">The initial offset of the secure-deletable file resource.</param>
		/// <param name="length">The length to verify data phase from the given offset.</param>
		/// <param name="phase">The secure-deletion phase to verify 'phase'.</param>
		/// <returns>
		///		<c>TRUE</c> if and only if the file has the desired phase verified
		///		in it, <c>FALSE</c> otherwise.
		/// </returns>
		public bool filePhaseVerified(FileStream fs, long offset, long length, CloroxCycle phase)
		{
			// NONE and DONE are states, not patterns, so there is nothing to compare against.
			if ((phase == CloroxCycle.NONE) || (phase == CloroxCycle.DONE))
			{
				throw new System.ArgumentException(
					"Not able to verify a phase of type " + phase.ToString(), "phase");
			}
			else if(fs == null)
			{
				throw new System.ArgumentNullException("fs");
			}
			else if (fs.CanWrite == false)
			{
				throw new System.ArgumentException("file wasn't writable", "fs");
			}

			bool verified = false;
			int read_len = 0;
			int byte_value_zero = 0;
			int byte_value_ones = 0;
			int total = 0;

			// The range must lie within the file; this check does not read anything.
			if ((offset + length) > fs.Length)
			{
				throw new System.ArgumentException(
					"offset + length is greater than the file length");
			}

			try
			{
				// lock the file while we read from it
				fs.Lock(offset, length);

				// goto the beginning of the range
				fs.Seek(offset, System.IO.SeekOrigin.Begin);

				// create a buffer to read in from the file, and read in the first
				// READ_BUFFER_SIZE bytes.
				byte[] buf = new byte[READ_BUFFER_SIZE];
				// Reads stop at offset + length, so bytes past the range are not counted.
				read_len = fs.Read(buf, 0, (int) Math.Min(READ_BUFFER_SIZE, length - total));

				// while we have read in some bytes...
				while ( read_len > 0 )
				{

					// Add to our total read-counter, read_len stores how many bytes
					// we read on a single Read.
					total += read_len;

					// Loop through the buffer checking for the correct data.
					for ( int i = 0; i < read_len; i++ )
					{
						// Check to see if the data we read was a zero or one byte,
						// and increment our counter appropriately.
						if ( buf[i] == ZEROS_BYTE )
						{
							byte_value_zero++;
						}
						else if ( buf[i] == ONES_BYTE)
						{
							byte_value_ones++;
						}
					}

					// Depending on what data we're supposed to find, get out
					// as soon as other data turns up...
					switch(phase)
					{
						case CloroxCycle.ZEROS:
							// stop once a non-zero byte was found
							read_len = ( total > byte_value_zero ) ? 0 : fs.Read(buf, 0, (int) Math.Min(READ_BUFFER_SIZE, length - total));
							break;
						case CloroxCycle.ONES:
							// stop once a non-ones byte was found
							read_len = ( total > byte_value_ones ) ? 0 : fs.Read(buf, 0, (int) Math.Min(READ_BUFFER_SIZE, length - total));
							break;
						case CloroxCycle.RANDOM:
							// stop once a byte that is neither zeros nor ones was found
							read_len = ( total > byte_value_zero + byte_value_ones ) ? 0 : fs.Read(buf, 0, (int) Math.Min(READ_BUFFER_SIZE, length - total));
							break;
						default:
							read_len = 0;
							break;
					}

					// Do another read, falling through to the bottom of the while loop
					// and executing again, until we've found our data or not. (If the 
					// read byte count is zero, then we're at the end of the file)
				}

				// unlock the file range.
				fs.Unlock(offset, length);
			}
			catch(Exception e)
			{
				try
				{
					fs.Unlock(offset, length);
				}
				catch(Exception) {}

				// throw e resets the stack trace to this line.
				throw e;
			}

			// Decide on the result
			switch(phase)
			{
				case CloroxCycle.ZEROS:
					verified = (total == byte_value_zero);
					break;
				case CloroxCycle.ONES:
					verified = (total == byte_value_ones);
					break;
				case CloroxCycle.RANDOM:
					// Example: 1024 bytes of which 1000 are 0x00 or 0xFF still pass, since one
					// other byte is enough. An empty range also passes.
					verified = ( (total == 0) || (total > byte_value_zero + byte_value_ones) );
					break;
					// This should never happen...
				default:
					verified = false;
					break;
			}

			return verified;
		}
		
		/// <summary>
		/// Executes an individual data-phase cycle of the secure deletion process on the file
		/// parameter.
		/// </summary>
		/// <param name="filename">The fully-qualified path to the file we're securely deleting.</param>
		/// <param name="phase">The secure deletion phase-type to execute.</param>
		public void executeFilePhase(String filename, CloroxCycle phase)
		{
			// If the file doesn't exist, throw a standard io file not found exception
			if (!File.Exists(filename))
			{
				throw new System.IO.FileNotFoundException(
					"can't execute FileClorox on a non-existing file without " +
					"supplying a file length", filename);
			}

			// The whole file length is overwritten from the start.
			FileStream fs = File.Open(filename, FileMode.Open);
			try { this.executeFilePhase(fs, 0, fs.Length, phase); }
			finally { try { fs.Close(); } catch (Exception) { } }
		}

		/// <summary>
		/// Executes an individual data-phase cycle of the secure deletion process on the file
		/// parameter.
		/// </summary>
		/// <param name="filename">The fully-qualified path to the file we're securely deleting.</param>
		/// <param name="length">The offset length of the file to execute the secure deletion.</param>
		/// <param name="phase">The secure deletion phase-type to execute.</param>
		public void executeFilePhase(String filename, long length, CloroxCycle phase)
		{
			// If the file doesn't exist, throw a standard io file not found exception
			if (!File.Exists(filename))
			{
				throw new System.IO.FileNotFoundException(
					"can't execute FileClorox on a non-existing file without " +
					"supplying a file length", filename);
			}

			// OpenOrCreate here only matters if the file is removed between the Exists check and
			// this line.
			FileStream fs = File.Open(filename, FileMode.OpenOrCreate);
			try { this.executeFilePhase(fs, 0, length, phase); }
			finally { try { fs.Close(); } catch (Exception) { } }
		}

		/// <summary>
		/// Executes an individual data-phase cycle of the secure deletion process on the file
		/// parameter.
		/// </summary>
		/// <param name="filename">The fully-qualified path to the file we're securely deleting.</param>
		/// <param name="offset">The initial offset (in bytes) of the file.</param>
		/// <param name="length">The offset length of the file to execute the secure deletion.</param>
		/// <param name="phase">The secure deletion phase-type to execute.</param>
		public void executeFilePhase(String filename, long offset, long length, CloroxCycle phase)
		{
			// If the file doesn't exist, throw a standard io file not found exception
			if ( !File.Exists(filename) && (offset > 0) )
			{
				throw new System.IO.FileNotFoundException(
					"can't execute FileClorox on a non-existing file while " +
					"supplying an offset greater than 0", filename);
			}

			FileStream fs = File.Open(filename, FileMode.OpenOrCreate);
			try { this.executeFilePhase(fs, offset, length, phase); }
			finally { try { fs.Close(); } catch (Exception) { } }
		}

		/// <summary>
		/// Executes an individual data-phase cycle of the secure deletion process on the file
		/// parameter.
		/// </summary>
		/// <param name="fs">The file resource.</param>
		/// <param name="offset">The initial offset (in bytes) of the file.</param>
		/// <param name="length">The offset length of the file to execute the secure deletion.</param>
		/// <param name="phase">The secure deletion phase-type to execute.</param>
		public void executeFilePhase(FileStream fs, long offset, long length, CloroxCycle phase)
		{
			int i;
			int array_len;

			if (fs == null)
			{
				throw new System.ArgumentNullException("fs");
			}
			else if (fs.CanWrite == false)
			{
				throw new System.ArgumentException("file not writable", "fs");
			}
			else if ((phase == CloroxCycle.NONE) || (phase == CloroxCycle.DONE))
			{
				throw new System.ArgumentException(
					"Can't execute a phase of " + phase.ToString(), "phase");
			}

			// Validate file offset and length.
			if ((offset + length) > fs.Length)
			{
				throw new System.ArgumentException(
					"offset + length is greater than the file length");
			}


			// Calculate the amount of arrays we have to write, in 1024 (2^10)
			// blocks
			int arrays_to_write = (int) (length / READ_BUFFER_SIZE);
			// Finally, as a remainder block we have to write less than READ_BUFFER_SIZE
			// bytes, add those in.
			int remainder_len = (int) (length % READ_BUFFER_SIZE);

			try
			{
				// lock the file while we write to it
				fs.Lock(offset, length);

				// goto the beginning of the range
				fs.Seek(offset, System.IO.SeekOrigin.Begin);

				byte[] data;

				// For ones or zeros, just pick the correct array.
				if ((phase == CloroxCycle.ONES) || (phase == CloroxCycle.ZEROS))
				{
					// The shared arrays are only read, so one copy serves every call.
					data = (phase == CloroxCycle.ONES) ? this.ones_array : this.zeroes_array;

					// write READ_BUFFER_SIZE bytes at a time to the file.
					for(i = 0; i < arrays_to_write; i ++)
					{
						fs.Write(data, 0, READ_BUFFER_SIZE);
					}

					// finish off the file with a little extra
					// if the length wasn't an even multiple of READ_BUFFER_SIZE
					fs.Write(data, 0, remainder_len);
				}
				// Otherwise, we have to generate random bytes
				else
				{
					// If there is any READ_BUFFER_SIZE amount of data at a time, init
					// the array to be that length.
					array_len = (arrays_to_write > 0) ? READ_BUFFER_SIZE : remainder_len;
					data = new byte[array_len];

					// Write READ_BUFFER_SIZE bytes at a time to the file.
					for(i = 0; i < arrays_to_write; i ++)
					{
						// Ask the random number generator to fill the array
						// with random bytes.
						this.random.NextBytes(data);
						fs.Write(data, 0, READ_BUFFER_SIZE);
					}

					// finish off the file with a little extra
					// if the length wasn't an even multiple of READ_BUFFER_SIZE
					this.random.NextBytes(data);
					fs.Write(data, 0, remainder_len); 
				}

				// flush the IO buffer to the file
				fs.Flush();

				// unlock the file range.
				fs.Unlock(offset, length);

			}
			catch(Exception e)
			{
				try
				{
					fs.Unlock(offset, length);
				}
				catch(Exception) { }
				throw e;
			}
		}
	}
}
