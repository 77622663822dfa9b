/*
 * Three notice types: Notice 0, Maintenance 1, Update 2.
 */
namespace Trident {

public enum LCNoticeServiceType {
  Notice,
  Maintenance,
  Update
}

}
