/*
 * Per-item delete outcomes; DELETED, declared first, is the default value.
 */
namespace Data{
	public enum DeleteAction{
		DELETED,
		EXCLUDED,
		NOT_DELETED
	}
}
