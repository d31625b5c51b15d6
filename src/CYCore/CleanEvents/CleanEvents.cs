/*
 * Read-only records passed with clean events: each pairs a BrowserList with a DebrisList, set once
 * in the constructor and exposed through getters. CleanInfo carries only those two lists and does
 * not derive from CycleInfo. CycleInfo's subclasses add the outcome of one cycle: WipeInfo adds
 * the CloroxResults and the number of wipe passes, and DeleteInfo adds the DeleteResults.
 */
using Data;
using Util.FileClorox;

namespace CYCore.CleanEvents{
	public class CleanInfo{
		protected readonly BrowserList browser;
		protected readonly DebrisList debris;
		
		public CleanInfo(BrowserList browser, DebrisList debris){
			this.browser = browser;
			this.debris = debris;
		}

		public DebrisList Debris{ get { return debris; } }
		public BrowserList Browser{ get { return browser; } }
	}

	public abstract class CycleInfo{
		protected readonly BrowserList browser;
		protected readonly DebrisList debris;

		public CycleInfo(BrowserList browser, DebrisList debris){
			this.browser = browser;
			this.debris = debris;
		}

		public DebrisList Debris{ get { return debris; } }
		public BrowserList Browser{ get { return browser; } }
	}

	public class WipeInfo:CycleInfo{
		private readonly CloroxResults results;
		private readonly int num_of_wipes;
		
		public WipeInfo(BrowserList browser, DebrisList debris, CloroxResults results, int num_of_wipes)
			:base(browser,debris){
			this.results = results;
			this.num_of_wipes = num_of_wipes;
		}

		public CloroxResults Results{ get { return results; } }
		/// <summary>
		/// Passes returns the wipe count given to the constructor, unchanged.
		/// </summary>
		public int Passes{ get { return num_of_wipes; } }
	}

	public class DeleteInfo:CycleInfo{
		private readonly DeleteResults results;

		public DeleteInfo(BrowserList browser, DebrisList debris, DeleteResults results)
			:base(browser,debris){
			this.results = results;
		}

		public DeleteResults Results{ get{ return results; } }
	}
}
