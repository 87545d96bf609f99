// Stands in for GoKit, the tween library: Go.to, GoTween, AbstractGoTween, GoTweenConfig,
// GoEaseType, GoLoopType and GoShakeType. Each property the config names is read from the target
// by reflection when the delay ends and set every frame along the ease curve; a hidden runner
// object advances the live tweens by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds only five of GoKit's ease types.
/// </summary>
public enum GoEaseType { Linear, CubicIn, CubicInOut, BackInOut, ExpoOut }

public enum GoLoopType { RestartFromBeginning, PingPong }

public enum GoShakeType { Position }

public static class Go
{
    internal static readonly List<GoTween> tweens = new List<GoTween>();
    static GoRunner s_runner;

    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        if (s_runner == null)
        {
            var go = new GameObject("GoKit");
            s_runner = go.AddComponent<GoRunner>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }
        var tween = new GoTween(target, duration, config);
        tweens.Add(tween);
        return tween;
    }
}

class GoRunner : MonoBehaviour
{
    private void Update()
    {
        foreach (var tween in Go.tweens.ToArray())
            tween.Advance(Time.deltaTime);
    }
}

/// <summary>
/// Covers only the property methods below, a subset of GoKit's config.
/// </summary>
public class GoTweenConfig
{
    internal class Property
    {
        public string member;
        public object value;
        public bool relative, shortestAngle;
        public Vector3 shake;
        public int frameMod;
    }

    internal readonly List<Property> properties = new List<Property>();
    internal float delay;
    internal int iterations = 1;
    internal GoLoopType loopType;
    public GoEaseType easeType;
    public Action<AbstractGoTween> onCompleteHandler;

    GoTweenConfig Add(string member, object value, bool relative, bool shortestAngle = false)
    {
        properties.Add(new Property { member = member, value = value, relative = relative, shortestAngle = shortestAngle });
        return this;
    }

    public GoTweenConfig anchoredPosition(Vector2 endValue, bool isRelative = false) => Add("anchoredPosition", endValue, isRelative);
    public GoTweenConfig offsetMax(Vector2 endValue, bool isRelative = false) => Add("offsetMax", endValue, isRelative);
    public GoTweenConfig position(Vector3 endValue, bool isRelative = false) => Add("position", endValue, isRelative);
    public GoTweenConfig scale(Vector3 endValue, bool isRelative = false) => Add("localScale", endValue, isRelative);
    public GoTweenConfig localEulerAngles(Vector3 endValue, bool isRelative = false) => Add("localEulerAngles", endValue, isRelative);
    public GoTweenConfig localRotation(Vector3 endValue, bool isRelative = false) => Add("localEulerAngles", endValue, isRelative, true);
    public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false) => Add(propertyName, endValue, isRelative);
    public GoTweenConfig colorProp(string propertyName, Color endValue, bool isRelative = false) => Add(propertyName, endValue, isRelative);

    public GoTweenConfig shake(Vector3 shakeMagnitude, GoShakeType shakeType = GoShakeType.Position, int frameMod = 1, bool useLocalProperties = false)
    {
        // The shakeType argument is ignored and only the position is shaken, where GoKit's shake
        // flags can also shake scale and rotation.
        properties.Add(new Property { member = useLocalProperties ? "localPosition" : "position", shake = shakeMagnitude, frameMod = Math.Max(1, frameMod) });
        return this;
    }

    public GoTweenConfig setEaseType(GoEaseType easeType)
    {
        this.easeType = easeType;
        return this;
    }

    public GoTweenConfig setDelay(float seconds)
    {
        delay = seconds;
        return this;
    }

    public GoTweenConfig setIterations(int iterations, GoLoopType loopType = GoLoopType.RestartFromBeginning)
    {
        this.iterations = iterations;
        this.loopType = loopType;
        return this;
    }

    public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete)
    {
        onCompleteHandler = onComplete;
        return this;
    }
}

public abstract class AbstractGoTween
{
}

/// <summary>
/// Offers only complete and destroy; GoKit's tweens can also be paused, resumed and reversed.
/// </summary>
public class GoTween : AbstractGoTween
{
    class Running
    {
        public GoTweenConfig.Property spec;
        public Func<object> get;
        public Action<object> set;
        public object start, end;
    }

    readonly object _target;
    readonly float _duration, _delay;
    readonly int _iterations;
    readonly GoLoopType _loopType;
    readonly GoEaseType _easeType;
    readonly Action<AbstractGoTween> _onComplete;
    readonly List<GoTweenConfig.Property> _specs;
    List<Running> _running;
    float _elapsed;
    int _frame;
    bool _done;

    internal GoTween(object target, float duration, GoTweenConfig config)
    {
        _target = target;
        _duration = duration;
        _delay = config.delay;
        _iterations = config.iterations;
        _loopType = config.loopType;
        _easeType = config.easeType;
        _onComplete = config.onCompleteHandler;
        _specs = new List<GoTweenConfig.Property>(config.properties);
    }

    public void complete()
    {
        if (_done)
            return;
        if (TargetGone())
        {
            Finish(false);
            return;
        }
        Start();
        Apply(_iterations > 0 && _loopType == GoLoopType.PingPong && _iterations % 2 == 0 ? 0f : 1f, true);
        Finish(true);
    }

    public void destroy() => Finish(false);

    internal void Advance(float deltaTime)
    {
        if (TargetGone())
        {
            Finish(false);
            return;
        }
        _elapsed += deltaTime;
        float t = _elapsed - _delay;
        if (t < 0f)
            return;
        Start();
        if (_duration <= 0f || _iterations >= 0 && t >= _duration * _iterations)
        {
            complete();
            return;
        }
        int leg = (int)(t / _duration);
        float p = t / _duration - leg;
        Apply(_loopType == GoLoopType.PingPong && leg % 2 == 1 ? 1f - p : p, false);
    }

    bool TargetGone() => _target == null || _target is UnityEngine.Object o && o == null;

    void Start()
    {
        if (_running != null)
            return;
        _running = new List<Running>();
        foreach (var spec in _specs)
        {
            var type = _target.GetType();
            var prop = type.GetProperty(spec.member);
            var field = prop == null ? type.GetField(spec.member) : null;
            if (prop == null && field == null)
                throw new MissingMemberException(type.Name, spec.member);
            var r = new Running { spec = spec };
            r.get = prop != null ? () => prop.GetValue(_target) : () => field.GetValue(_target);
            r.set = prop != null ? v => prop.SetValue(_target, v) : v => field.SetValue(_target, v);
            r.start = r.get();
            r.end = spec.value == null ? r.start : spec.relative ? Lerp(r.start, spec.value, 2f, true) : spec.value;
            if (spec.shortestAngle && !spec.relative)
            {
                var s = (Vector3)r.start;
                var e = (Vector3)r.end;
                r.start = new Vector3(e.x - Delta(s.x, e.x), e.y - Delta(s.y, e.y), e.z - Delta(s.z, e.z));
            }
            _running.Add(r);
        }
    }

    void Apply(float linear, bool final)
    {
        float eased = Ease(_easeType, linear);
        _frame++;
        foreach (var r in _running)
        {
            if (r.spec.value != null)
                r.set(Lerp(r.start, r.end, eased, false));
            else if (final)
                r.set(r.start);
            else if (_frame % r.spec.frameMod == 0)
            {
                var m = r.spec.shake * (1f - eased);
                r.set((Vector3)r.start + new Vector3(UnityEngine.Random.Range(-m.x, m.x), UnityEngine.Random.Range(-m.y, m.y), UnityEngine.Random.Range(-m.z, m.z)));
            }
        }
    }

    void Finish(bool callHandler)
    {
        if (_done)
            return;
        _done = true;
        Go.tweens.Remove(this);
        if (callHandler && _onComplete != null)
            _onComplete(this);
    }

    // Degrees to go from a to b the short way round.
    static float Delta(float a, float b) => ((b - a) % 360f + 540f) % 360f - 180f;

    // a + (b - a) * t, or a + b when adding.
    static object Lerp(object a, object b, float t, bool add)
    {
        switch (a)
        {
            case float f: return add ? f + (float)b : f + ((float)b - f) * t;
            case Vector2 v: return add ? v + (Vector2)b : v + ((Vector2)b - v) * t;
            case Vector3 v: return add ? v + (Vector3)b : v + ((Vector3)b - v) * t;
            case Color c: return add ? c + (Color)b : c + ((Color)b - c) * t;
            default: throw new NotSupportedException("GoKit cannot tween " + a?.GetType());
        }
    }

    static float Ease(GoEaseType type, float t)
    {
        switch (type)
        {
            case GoEaseType.CubicIn:
                return t * t * t;
            case GoEaseType.CubicInOut:
                return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(2f - 2f * t, 3) / 2f;
            case GoEaseType.BackInOut:
                const float s = 1.70158f * 1.525f;
                return t < 0.5f
                    ? (float)(Math.Pow(2f * t, 2) * ((s + 1f) * 2f * t - s)) / 2f
                    : (float)(Math.Pow(2f * t - 2f, 2) * ((s + 1f) * (2f * t - 2f) + s) + 2f) / 2f;
            case GoEaseType.ExpoOut:
                return t >= 1f ? 1f : 1f - (float)Math.Pow(2f, -10f * t);
            default:
                return t;
        }
    }
}
