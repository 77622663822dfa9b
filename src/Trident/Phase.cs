/*
 * Release stages in order: Alpha is 0, Beta 1, Release 2.
 */
namespace Trident {

public enum Phase {
  Alpha,
  Beta,
  Release
}

}
