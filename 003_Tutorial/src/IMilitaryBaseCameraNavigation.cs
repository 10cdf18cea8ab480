/*
 * Moves the base camera: Forward goes to a MilitaryBaseCameraAnchorId and Back takes no anchor,
 * each optionally with a PivotInfo and options. It also has a CanNavigate flag and
 * NavigationStarted and NavigationFinished events.
 */
using System;

public interface IMilitaryBaseCameraNavigation {
	event Action NavigationStarted;
	event Action NavigationFinished;

	bool CanNavigate { get; }

	void Forward(MilitaryBaseCameraAnchorId anchorId, PivotInfo pivot, CameraNavigationOptionsSet options = null);
	void Forward(MilitaryBaseCameraAnchorId anchorId, CameraNavigationOptionsSet options = null);
	void Back(CameraNavigationOptionsSet options = null);
	void Back(PivotInfo pivot, CameraNavigationOptionsSet options = null);
}
