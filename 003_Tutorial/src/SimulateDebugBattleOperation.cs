/*
 * Posts a BattleWaveInfo as the request body and reports the server's answer. A successful
 * response is read as ResponseOk<SimulationInfo>, and its Content goes to the base class's success
 * path. Any response error raises Failed.
 */
using Dranera.Troopers.Communication;
using Dranera.Troopers.Common.Simulation;
using Dranera.Unity.Common.Networking.Rest;
using System;

public class SimulateDebugBattleOperation : BaseTroopersOperation<SimulationInfo>
{
    public SimulateDebugBattleOperation(BattleWaveInfo waveInfo, IRestClient webClient, ITroopersOperationsFailureHandler operationsFailureHandler, string url)
        : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Post;

        SetRequestContent(waveInfo);
    }

    public event Action Failed;

    protected override void ProcessResponseError(ResponseErrorHandleResult errorHandleResult)
    {
        OnFailed();
    }

    protected override Type GetResponseOkObjectType()
    {
        // Tells the base class which wrapper type to parse a success response into;
        // GetSucceededArgs casts to this same type.
        return typeof(ResponseOk<SimulationInfo>);
    }

    protected override SimulationInfo GetSucceededArgs(ResponseOk responseOk)
    {
        var content = ((ResponseOk<SimulationInfo>)responseOk).Content;
        return content;
    }

    protected virtual void OnFailed()
    {
        var handler = Failed;

        if (handler != null)
        {
            handler();
        }
    }
}
