// 产出车辆的种类（MapRoot 只用 Bingger）
public enum ProductsBallType
{
    Bingger
}
