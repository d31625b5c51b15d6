/*
 * Cookie categories; UNKNOWN, declared first, is the default value.
 */
namespace Data{
  public enum CookieType{
    UNKNOWN,
    AD,
    ECOMMERCE,
    SITETRACKING
	}
}
