/*
 * Recruits one soldier by draft card, or all at once; both return
 * RecruitSoldiersSucceededEventArgs operations.
 */
using Dranera.Troopers.Common;
using Dranera.Unity.Common.Core;

public interface IRecruitmentComponent {
	IAsyncOperation<RecruitSoldiersSucceededEventArgs> RecruitSoldier(DraftCardName draftCard);
	IAsyncOperation<RecruitSoldiersSucceededEventArgs> RecruitAll();
}
