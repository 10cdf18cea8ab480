/// <summary>
/// Camera anchor points on the base; BaseOverview is 0, the default.
/// </summary>
public enum MilitaryBaseCameraAnchorId {
	BaseOverview,
	ReserveSoldierPreview,
	FightingSquadPreview,
	FighterPreview,
	RecruitmentCenter,
	RookiePreview,
	Workbench
}
