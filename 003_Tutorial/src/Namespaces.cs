// The namespaces that the client's using directives name and that hold none of its types.

namespace ArabicSupport
{
}

namespace Assets.Scripts.Campaigns
{
}

namespace Dranera.Architecture.Diagnostics
{
}

namespace Dranera.Architecture.Logging
{
}

namespace Dranera.Architecture.Trace
{
}

namespace Dranera.PocketStrike
{
}

namespace Dranera.PocketStrike.Options
{
}

namespace Dranera.PocketStrike.Resources
{
}

namespace Dranera.Troopers.Client
{
}

namespace Dranera.Troopers.Client.Configuration
{
}

namespace Dranera.Troopers.Client.Logic
{
}

namespace Dranera.Troopers.Command.ServerClient.Misc
{
}

namespace Dranera.Troopers.Common.Communication.Advertisement
{
}

namespace Dranera.Troopers.Common.Communication.Arena
{
}

namespace Dranera.Troopers.Common.Communication.Authorization
{
}

namespace Dranera.Troopers.Common.Communication.Chests
{
}

namespace Dranera.Troopers.Common.Communication.EquipmentWorkshop
{
}

namespace Dranera.Troopers.Common.Communication.Mission
{
}

namespace Dranera.Troopers.Common.Communication.Player
{
}

namespace Dranera.Troopers.Common.Communication.Recruitment
{
}

namespace Dranera.Troopers.Common.Communication.Shop
{
}

namespace Dranera.Troopers.Common.Communication.Soldier
{
}

namespace Dranera.Troopers.Common.Communication.Startup
{
}

namespace Dranera.Troopers.Common.Communication.Tutorial
{
}

namespace Dranera.Troopers.Common.Communication.Utils
{
}

namespace Dranera.Troopers.Common.Cryptography
{
}

namespace Dranera.Troopers.Common.Exceptions
{
}

namespace Dranera.Troopers.Common.Extensions
{
}

namespace Dranera.Troopers.Common.Meta
{
}

namespace Dranera.Troopers.Common.ServerCommands.LoginCommands
{
}

namespace Dranera.Troopers.Common.Simulation.Battles
{
}

namespace Dranera.Troopers.Common.Unification
{
}

namespace Dranera.Troopers.Communication.Api
{
}

namespace Dranera.Troopers.Communication.Common.Models.Inventory
{
}

namespace Dranera.Troopers.Communication.Common.Models.Shop
{
}

namespace Dranera.Troopers.Communication.Extensions
{
}

namespace Dranera.Troopers.Communication.PhotonRealtime
{
}

namespace Dranera.Troopers.Localization
{
}

namespace Dranera.Troopers.Localization.Data
{
}

namespace Dranera.Troopers.Scripting
{
}

namespace Dranera.Troopers.Unity.Client.Visualization.BattleVisualization
{
}

namespace Dranera.Troopers.Unity.Events
{
}

namespace Dranera.Troopers.Userdata
{
}

namespace Dranera.Unity.BattleAssets
{
}

namespace Dranera.Unity.Common.Configuration.UnityConfiguration
{
}

namespace Dranera.Unity.Common.Core.Device
{
}

namespace Dranera.Unity.Common.Infrastructure
{
}

namespace Dranera.Unity.Common.Json
{
}

namespace Dranera.Unity.Common.Localization
{
}

namespace Dranera.Unity.Common.Localization.Interactivity
{
}

namespace Dranera.Unity.Common.Networking.ModelData
{
}

namespace Dranera.Unity.Common.Threading
{
}

namespace Dranera.Unity.Configuration
{
}

namespace Dranera.Unity.Extension
{
}

namespace Dranera.Unity.Extensions
{
}

namespace Dranera.Unity.Localization
{
}

namespace Dranera.Unity.Logging
{
}

namespace Dranera.Unity.SqliteData
{
}

namespace Dranera.Unity.UI
{
}

namespace Dranera.Unity.UI.Extensions
{
}

namespace Dranera.UnityCommon.Presenters
{
}

namespace Dranera.UnityTrace
{
}

namespace Dranera.Utils.ObjectModel
{
}

namespace Dranera.Utils.ObjectModel.Inventory
{
}

namespace Dranera.Utils.Unity.Collection
{
}

namespace Dranera.Utils.Unity.Coroutines
{
}

namespace Dranera.Utils.Unity.Utils
{
}

namespace DraneraUnity.Common
{
}

namespace FS
{
}

namespace Generals
{
}

namespace Standard.Common
{
}

namespace TR.Utility
{
}
