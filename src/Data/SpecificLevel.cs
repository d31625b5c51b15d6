/*
 * Specificity levels; UNSPECIFIC, declared first, is the default value.
 */
namespace Data{
public enum SpecificLevel{
	UNSPECIFIC,
	HOST_SPECIFIC,
	COOKIE_SPECIFIC,
	SPECIFIC
}
}
