using UnityEngine;

/// <summary>
/// A thing on the battle ground: a container under ActorRoot holding its model. The constructor
/// sets no Position, so a subclass's Position override can rely on what it makes afterwards.
/// LoadModel loads the model prefab, takes its SpriteRenderer and scale and runs OnModelInit;
/// Update eases the container toward netPosition (or the actor it moves to) and breathes.
/// </summary>
public class BaseActor
{
    protected GameObject _container;
    protected Transform _transform;
    protected GameObject _model;
    protected SpriteRenderer _render;
    protected string _modelUrl;
    protected Vector3 _initialScale = Vector3.one;
    protected BaseActor _moveTarget;
    public Vector3 netPosition;

    private bool _breathing;
    private float _breathScale;
    private float _breathTime;
    private float _breathStart;

    public BaseActor()
    {
        _container = new GameObject("Actor");
        _transform = _container.transform;
        _transform.SetParent(LayerManager.actorLayer, false);
    }

    public Transform transform
    {
        get { return _transform; }
    }

    public virtual Vector3 Position
    {
        get { return _transform.localPosition; }
        set { _transform.localPosition = value; }
    }

    public virtual bool IsActive
    {
        get { return _container.activeSelf; }
        set { _container.SetActive(value); }
    }

    protected void LoadModel(string url)
    {
        _model = GameObject.Instantiate(ResourceManager.GetResource(url) as GameObject);
        _model.name = "Model";
        _model.transform.SetParent(_transform, false);
        _render = _model.GetComponent<SpriteRenderer>();
        _initialScale = _model.transform.localScale;
        OnModelInit();
    }

    protected virtual void OnModelInit()
    {
    }

    public virtual void Update()
    {
        if (_breathing && _model != null)
        {
            // The model swells to _breathScale and back once every _breathTime seconds.
            float s = Mathf.Sin((Time.time - _breathStart) / _breathTime * 180f * Mathf.Deg2Rad);
            float k = 1 + (_breathScale - 1) * s * s;
            _model.transform.localScale = new Vector3(_initialScale.x * k, _initialScale.y * k, _initialScale.z);
        }
    }

    public virtual void SetNetMovePos(Vector3 pos, float angle)
    {
        netPosition = pos;
    }

    /// <summary>Eases toward netPosition, or toward the actor given to MoveTo.</summary>
    protected void NetMoving()
    {
        Vector3 target = _moveTarget != null ? _moveTarget.Position : netPosition;
        Position = Position + (target - Position) * Mathf.Min(1f, 10f * Time.deltaTime);
    }

    public void MoveTo(BaseActor target)
    {
        _moveTarget = target;
    }

    public void OpenBreathEffect(float scale, float time)
    {
        _breathing = true;
        _breathScale = scale;
        _breathTime = time;
        _breathStart = Time.time;
    }

    public void CloseBreathEffect()
    {
        _breathing = false;
        if (_model != null)
        {
            _model.transform.localScale = _initialScale;
        }
    }

    protected void ResetInitialScale(float scale)
    {
        _initialScale = new Vector3(scale, scale, 1);
        if (_model != null)
        {
            _model.transform.localScale = _initialScale;
        }
    }

    public virtual void Hide()
    {
        _moveTarget = null;
    }

    public virtual void Dispose()
    {
        GameObject.Destroy(_container);
    }
}
