/// <summary>
/// Базовый класс состояний пути
/// </summary>
public abstract class PathState : IResetable
{
    /// <summary>
    /// Every state shares the controller's group list, which is captured at construction.
    /// </summary>
    protected PathController _pathController;
    protected GroupsList<MobsGroup<MobSimple>> _groups;

    /// <summary>
    /// Логика состояния во время шага, вызывается перед каждым шагом
    /// </summary>
    public abstract void Update();
    /// <summary>
    /// Поведение при выполнении шага
    /// </summary>
    public abstract void BehaviorStep();
    /// <summary>
    /// Инициализация при смене состояния
    /// </summary>
    public abstract void Init();
    /// <summary>
    /// Деинициализация при смене состояния
    /// </summary>
    public abstract void Reset();

    public PathState(PathController pathController)
    {
        _pathController = pathController;
        _groups = pathController.Groups;
    }

    /// <summary>
    /// Удаление состояния. Применяется к совами состоянияи, он является необратимым
    /// </summary>
    public virtual void Destroy()
    {
        
    }
}
