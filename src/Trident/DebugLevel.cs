/*
 * Five levels, valued 0 for None up to 4 for Debug in declared order.
 */
namespace Trident {

public enum DebugLevel {
  None,
  Error,
  Warning,
  Info,
  Debug
}

}
