/*
 * Cookie handling actions; UNKNOWN, declared first, is the default value.
 */
namespace Data{
  public enum CookieAction{
    UNKNOWN,
    ACCEPT,
    SESSION_ONLY,
    REJECT
	}
}
