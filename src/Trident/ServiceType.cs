/*
 * Service kinds numbered from 1; no member has value 0.
 */
namespace Trident {

public enum ServiceType {
  LCNotice = 1,
  Litmus = 2
}

}
