/*
 * Declares cleaning progress events and a public on-method for each; start, block advance and end
 * use plain EventArgs, while phase, wipe and delete results carry info objects.
 */
using System;

namespace CYCore.CleanEvents{
	
	public interface ICleanEvents {

		event WipeCompleteEventHandler WipeComplete;

		event DeleteCompleteEventHandler DeleteComplete;

		event System.EventHandler CleanStart;

		event System.EventHandler AdvanceBlock;

		event CleanEventHandler NewPhase;

		event System.EventHandler CleanEnd;

		/// <summary>
		/// Raising methods are interface members, so any outside caller can fire these events.
		/// </summary>
		void onCleanStart(object sender, EventArgs e);
		
		void onNewPhase(CleanInfo c);
		
		void onAdvanceBlock(object sender, EventArgs e);
		
		void onWipeComplete(WipeInfo r);
		
		void onDeleteComplete(DeleteInfo d);
		
		void onCleanEnd(object sender, EventArgs e);
	}
}
