/// <summary>
/// The leading int of every message MultiplayerSender writes, as MultiplayerListener reads it.
/// Each value is the code the sending method writes first.
/// </summary>
public enum ReceivePacketOpCode
{
	/// <summary>broadcastPosition: x, y, z, level.</summary>
	Position = 9,
	/// <summary>broadcastNewTileOwner: tile id.</summary>
	tileOwner = 19,
	/// <summary>broadcastPlaceMosque: r, g, b, x, y, z.</summary>
	placeMosque = 4,
	/// <summary>broadcastEnviroment: night, time, percent, level.</summary>
	updateEnviroment = 88,
	/// <summary>broadcastExplosion: x, y, z.</summary>
	explosion = 28,
	/// <summary>broadcastSetOffFire: x, y, z.</summary>
	setOffFire = 94,
	/// <summary>broadcastPlaceSpider: tile id.</summary>
	placeSpider = 21,
	/// <summary>broadcastRemoveSpider: tile id.</summary>
	removeSpider = 30,
	/// <summary>broadcastHitByMissile, to the participant hit.</summary>
	enemyHit = 33,
	/// <summary>broadcastShoot: the rotation (w, x, y, z), then x, y, z.</summary>
	shoot = 1,
	/// <summary>broadcastAddSphere: r, g, b, x, y, z.</summary>
	addSphere = 18,
	/// <summary>broadcastDecreaseMinaret: x, y, z.</summary>
	decreaseMinaret = 6,
	/// <summary>broadcastColorModel: vehicle, r, g, b, x, y, z.</summary>
	newEnemy = 96,
	/// <summary>broadcastRequestRestart: level.</summary>
	requestRestart = 97,
	/// <summary>broadcastEndScore: tiles.</summary>
	Score = 98,
	/// <summary>broadcastAssignedMaster, to the participant made master.</summary>
	assigned = 44,
	/// <summary>broadcastRequestMasterResend; the reply is the level.</summary>
	requestMinMax = 47,
	/// <summary>broadcastRequestId; the reply is sendRequestVehicle's colour and model.</summary>
	requestVehicle = 99,
	/// <summary>broadcastRequestEndcore.</summary>
	aRequestRestart = 11,
	/// <summary>broadcastEmptyTiles: the count of empty tiles.</summary>
	EmptyTiles = 12,
	/// <summary>broadcastMylevel: level.</summary>
	Level = 13
}
