/*
 * Delegate signatures for cleaning events, each pairing a sender with one info object.
 */
namespace CYCore.CleanEvents{
	public delegate void CleanEventHandler(object sender, CleanInfo c);
	
	public delegate void DeleteCompleteEventHandler(object sender, DeleteInfo d);

	public delegate void WipeCompleteEventHandler(object sender, WipeInfo r);
}
