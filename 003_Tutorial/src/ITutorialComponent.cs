/*
 * Completes a tutorial part by its id, returning an operation.
 */
using System;
using Dranera.Unity.Common.Core;

public interface ITutorialComponent {
	IAsyncOperation<EventArgs> CompleteTutorialPart(string tutorialPartId);
}
