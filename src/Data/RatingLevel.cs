/*
 * Confidence levels in ascending order, so numeric comparison follows declaration order.
 */
namespace Data{
  public enum RatingLevel{
    UNKNOWN,
    SLIGHTLY,
    FAIRLY,
    CONFIDENT,
    CERTAIN
  }
}
