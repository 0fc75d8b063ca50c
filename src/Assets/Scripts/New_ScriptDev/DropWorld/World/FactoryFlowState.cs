// 工厂流水线状态：正常 / 压机堵塞 / 碎机堵塞（MapRoot.WaringFlowWillBeBlock 判定）
public enum FactoryFlowState
{
    NormalFlow,
    ExtrusionBlock,
    CrushBlock
}
