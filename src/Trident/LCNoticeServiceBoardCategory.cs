/*
 * Three board categories valued 0 to 2 in declared order.
 */
namespace Trident {

public enum LCNoticeServiceBoardCategory {
  Notice,
  Event,
  Help
}

}
