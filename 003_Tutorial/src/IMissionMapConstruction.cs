/*
 * Start and Stop control construction, IsMapConstructed and Finished report on it, and getters
 * return the map and its wireframe.
 */
using System;

public interface IMissionMapConstruction {
	event Action Finished;

	bool IsMapConstructed { get; }

	void Start();
	void Stop();
	IMissionMapWireframe GetMapWireframe();
	MissionMap GetMap();
}
