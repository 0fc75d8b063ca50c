// 被 using 引入但没有成员被使用的命名空间（UIGather.cs、UI_SettingPlane.cs）
namespace CommonWorkFlow.Core
{
}

namespace CommonWorkFlow.SaveManager
{
}

namespace UnityEngine.Purchasing.Security
{
}
