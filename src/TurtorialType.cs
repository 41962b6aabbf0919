// The order matches GameData.hasPassTutorial: each hint is saved under its own index.
public enum TurtorialType {
	StartCareer = 0,
	FirstCity,
	HintStart,
	HintAddSpeed,
	HintUpgrade,
	HintNextMoto,
	HintBuySecondMoto,
	HintBrake = 7,
	Null
}
