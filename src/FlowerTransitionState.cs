/// Changed by pin_trafick_sign when map is loaded
/// Changed by flower_growth_animator when animation is done
/// To Replace With Native: Any field can update the object w/ map path
/// Determines if the little flowers should be up or down after having finished my painting on a map
/// Done by map switches
public enum FlowerTransitionState { Up, Down, InHigh, InLow };
