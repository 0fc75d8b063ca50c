namespace CommonWorkFlow
{
    /// <summary> 成就配置（UIMainFactory 以 using static 引入，暂无成员） </summary>
    public static class AchievementConfig
    {
    }
}
