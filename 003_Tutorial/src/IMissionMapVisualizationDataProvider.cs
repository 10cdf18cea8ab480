/*
 * Supplies map visualization data and a sequence of interaction object data.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common.MissionMap;

public interface IMissionMapVisualizationDataProvider {
	MapVisualizationData GetMapVisualizationData();
	IEnumerable<InteractionObjectData> GetInteractionObjectsData();
}
