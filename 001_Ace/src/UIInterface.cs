/// <summary>
/// HouseUIManger 管理的面板: 启动时初始化一次, 按名称打开
/// </summary>
public interface UIInterface
{
    void Initialize();
    void Open();
}
