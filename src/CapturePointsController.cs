/*
 * Tracks capture points in the capture-points PvP mode: builds one marker transform per point for
 * the current island, styles each point's shape with a scaled, tinted circle, and detects when the
 * local player walks into or out of a point's radius. Point data comes from ContentMap when
 * InitPoints is called, shapes are matched either as they become ready or in bulk when stage 1
 * starts, and server change messages then drive circle colours and animation events. Per-frame
 * polling runs only while the stage is 1, and at most one point counts as current at a time.
 * ClearPoints resets all of this shared state, including on PvP exit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolleTo.Infrastructure;
using SolleTo.Unity.AnimationControlEvents;
using SolleTo.Unity.AnimationControlEvents.Meta;
using EvriNex.Player;
using EvriNex.ShapeEngine;
using CraftyNetworkEngine;
using Content;
using DG.Tweening;
using RemoteData.Socket;
using UnityEngine;

public class CapturePointsController : Singleton
{
    /// <summary>
    /// Game mode id for capture points; InitPoints, OnSyncInstance and HandleStartStage do nothing
    /// in any other mode.
    /// </summary>
    private const int CapturePointsGameMode = 6;

    public event Action<CommonIslandCapturePointsEntries, Transform> AddedPoint = (a, b) => { };
    public event Action ClearPoint = () => { };
    public event Action<CapturePointChangeMessage> ChangedPoint = a => { };

    public event Action<int> EnterIntoPoint = a => { };
    public event Action<int> ExitFromPoint = a => { };

    private IPVPOnline _pvpOnline;
    private MyPlayerManager _myPlayerManager;
    private NetworkPlayersManager _networkPlayersManager;
    private UnityEvent _unityEvent;
    private ShapeManager _shapeManager;
    private AnimationControlEventsController _animController;

    /// <summary>
    /// The three dictionaries share the point id as key; _circleMaterials gets an entry only once
    /// that point's shape has been styled.
    /// </summary>
    private Dictionary<int, Transform> _pointTransforms = new Dictionary<int, Transform>();
    private Dictionary<int, CommonIslandCapturePointsEntries> _pointDatas = new Dictionary<int, CommonIslandCapturePointsEntries>();
    private Dictionary<int, Material> _circleMaterials = new Dictionary<int, Material>();
    /// <summary>
    /// The point the local player is standing in, or null; UnityUpdate lets only this point be
    /// exited and only when it is null can another be entered.
    /// </summary>
    private CommonIslandCapturePointsEntries _currentPoint;

    /// <summary>
    /// Index 0 is the neutral tint, 1 is used when the owning side equals the local player's side,
    /// 2 for any other side.
    /// </summary>
    public Color[] CircleColors = { Color.white, Color.blue, Color.red };
    /// <summary>
    /// Multiplier from a point's data radius to the circle's local scale, for example radius 5
    /// gives a scale of 41 by 41 by 1.
    /// </summary>
    public float RadiusCoeff = 8.2f;

    public override void OnDataLoaded()
    {
        Log.Info($"{nameof(CapturePointsController)}::OnDataLoaded");
        SingletonManager.Get(out _pvpOnline);
        SingletonManager.Get(out _myPlayerManager);
        SingletonManager.Get(out _networkPlayersManager);
        SingletonManager.Get(out _unityEvent);
        SingletonManager.Get(out _shapeManager);
        SingletonManager.TryGet(out _animController);

        // Unsubscribing first keeps repeated data loads from attaching each handler twice, and
        // also stops any running Update polling.
        Unsubscribe();
        Subscribe();
    }

    private void Subscribe()
    {
        _pvpOnline.CapturePointEnterResponseReceived += OnCapturePointEnterResponseReceived;
        _pvpOnline.CapturePointsChangeReceived += OnCapturePointsChangeReceived;
        _pvpOnline.SyncInstance += OnSyncInstance;
        _pvpOnline.StartStageReceived += HandleStartStage;
        _pvpOnline.PvpExitSent += HandlePvpExitSent;
        _shapeManager.OnShapeReady += OnShapeReady;
    }

    private void Unsubscribe()
    {
        _pvpOnline.CapturePointEnterResponseReceived -= OnCapturePointEnterResponseReceived;
        _pvpOnline.CapturePointsChangeReceived -= OnCapturePointsChangeReceived;
        _pvpOnline.SyncInstance -= OnSyncInstance;
        _pvpOnline.StartStageReceived -= HandleStartStage;
        _pvpOnline.PvpExitSent -= HandlePvpExitSent;
        _shapeManager.OnShapeReady -= OnShapeReady;
        _unityEvent.Unsubscribe(UnityEventType.Update, UnityUpdate);
    }

    public void InitPoints()
    {
        Log.Info($"{nameof(CapturePointsController)}::{nameof(InitPoints)} > islandId: {MultiPlayerDataStorage.islandId}, modeId: {MultiPlayerDataStorage.gameMode}");

        // Clearing first means a call in a different game mode leaves no points behind from an
        // earlier island.
        ClearPoints();

        if (MultiPlayerDataStorage.gameMode != CapturePointsGameMode) return;
        var dataPoints = ContentMap.CommonIslandCapturePoints.Values.Where(data => data.island_id == MultiPlayerDataStorage.islandId).ToList();

        foreach (var data in dataPoints)
        {
            GameObject point = new GameObject(string.Format("CapturePoint:{0}", data.num));
            point.transform.position = Vector3Utils.SafeParse(data.pos, ';');
            // Dictionary.Add throws if two entries share an id, so ids in the content for one
            // island must be unique.
            _pointTransforms.Add(data.id, point.transform);
            _pointDatas.Add(data.id, data);
            AddedPoint(data, point.transform);

            if (point.transform != null)
            {
                Log.Info($"{nameof(CapturePointsController)}::{nameof(InitPoints)} > Added point: num = {data.num}, position =  {point.transform.position}");
            }
        }
    }

    /// <summary>
    /// Emptying _circleMaterials lets InitShape style shapes again after the next InitPoints;
    /// listeners are told through ClearPoint last.
    /// </summary>
    public void ClearPoints()
    {
        _pointTransforms.Clear();
        _pointDatas.Clear();
        _circleMaterials.Clear();
        _currentPoint = null;

        ClearPoint();
    }

    /// <summary>
    /// Messages for a point whose shape is not styled yet change nothing visible here, though
    /// callers have already raised ChangedPoint. Each colour change is a one-second tween on the
    /// "_TintColor" property.
    /// </summary>
    private void UpdateShape(CapturePointChangeMessage message)
    {
        if (!_circleMaterials.ContainsKey(message.pointId))
            return;

        Material circle = _circleMaterials[message.pointId];

        var state = (CapturePointsState)message.pointState;

        if (state == CapturePointsState.CAPTURE_POINT_UNSPECIFIED)
        {
            circle.DOColor(CircleColors[0], "_TintColor", 1f);
        }

        if (state == CapturePointsState.CAPTURE_POINT_NEUTRAL)
        {
            circle.DOColor(CircleColors[0], "_TintColor", 1f);
            _animController.SendEvent(AnimationControlEvent.CapturePointsNeutralIdle, message.pointId.ToString());
        }

        if (state == CapturePointsState.CAPTURE_POINT_CAPTURING)
        {
            circle.DOColor(CircleColors[0], "_TintColor", 1f);

            // Blue and red are relative to the local player: the capturing side matching the
            // player's own side picks the blue animation.
            bool isBlue = message.pointSide == _myPlayerManager.model.Side;
            AnimationControlEvent animEvent = isBlue ? AnimationControlEvent.CapturePointsBlueCapturing : AnimationControlEvent.CapturePointsRedCapturing;
            _animController.SendEvent(animEvent, message.pointId.ToString());
        }

        if (state == CapturePointsState.CAPTURE_POINT_CAPTURED)
        {
            bool isBlue = message.pointSide == _myPlayerManager.model.Side;
            // A captured point takes colour 1 if owned by the local player's side, otherwise
            // colour 2.
            circle.DOColor(CircleColors[isBlue ? 1 : 2], "_TintColor", 1f);
            AnimationControlEvent animEvent = isBlue ? AnimationControlEvent.CapturePointsBlueIdle : AnimationControlEvent.CapturePointsRedIdle;
            _animController.SendEvent(animEvent, message.pointId.ToString());
        }
    }

    /// <summary>
    /// Records the point locally, reports the entry to the server with the player's side, then
    /// raises EnterIntoPoint.
    /// </summary>
    private void EnterPoint(CommonIslandCapturePointsEntries pointData)
    {
        _currentPoint = pointData;
        _pvpOnline.SendCapturePointEnter(pointData.id, _myPlayerManager.model.Side);
        EnterIntoPoint(pointData.id);
    }

    private void ExitPoint(CommonIslandCapturePointsEntries pointData)
    {
        _currentPoint = null;
        _pvpOnline.SendCapturePointExit(pointData.id, _myPlayerManager.model.Side);
        ExitFromPoint(pointData.id);
    }

    /// <summary>
    /// Repacks the enter response into a CapturePointChangeMessage so listeners and UpdateShape
    /// handle it the same way as a broadcast change.
    /// </summary>
    private void OnCapturePointEnterResponseReceived(RemoteMessageEventArgs obj)
    {
        var message = obj.remoteMessage as CapturePointEnterResponse;

        var msg = new CapturePointChangeMessage
        {
            pointId = message.pointId,
            pointSide = message.pointSide,
            pointState = message.pointState,
            pointTimeComplete = message.pointTimeComplete
        };

        ChangedPoint(msg);
        UpdateShape(msg);
    }

    private void OnCapturePointsChangeReceived(RemoteMessageEventArgs obj)
    {
        var message = obj.remoteMessage as CapturePointsChangeMessage;

        // Each of the three parts of the change message is optional and handled only when present.
        if (message.pointsUpdate != null)
        {
            foreach (var p in message.pointsUpdate)
            {
                ChangedPoint(p);
                UpdateShape(p);
            }
        }

        if (message.membersUpdate != null)
        {
            _networkPlayersManager.UpdateMembers(message.membersUpdate);
        }

        if (message.teamsUpdate != null)
        {
            _networkPlayersManager.UpdateTeams(message.teamsUpdate);
        }
    }

    private void OnSyncInstance(RemoteMessageEventArgs obj)
    {
        if (MultiPlayerDataStorage.gameMode != CapturePointsGameMode)
        {
            return;
        }
        var message = (SyncInstanceMessage)obj.remoteMessage;

        if (message.pointsUpdate != null)
        {
            foreach (var p in message.pointsUpdate)
            {
                ChangedPoint(p);
                UpdateShape(p);
            }
        }

        // Stage 1 is the only stage with active polling; any other stage removes the Update
        // handler, so entering and exiting stop being detected.
        if (message.stage == 1)
        {
            // Styles shapes that already existed before OnShapeReady could catch them; InitShape
            // skips points already styled.
            ValidateShapes();

            _unityEvent.Subscribe(UnityEventType.Update, UnityUpdate);
        }
        else
        {
            _unityEvent.Unsubscribe(UnityEventType.Update, UnityUpdate);
        }
    }

    private void HandleStartStage(RemoteMessageEventArgs obj)
    {
        if (MultiPlayerDataStorage.gameMode != CapturePointsGameMode)
        {
            return;
        }
        var message = (StartStageMessage)obj.remoteMessage;

        if (message.stage == 1)
        {
            ValidateShapes();

            _unityEvent.Subscribe(UnityEventType.Update, UnityUpdate);
        }
        else
        {
            _unityEvent.Unsubscribe(UnityEventType.Update, UnityUpdate);
        }
    }

    private void HandlePvpExitSent()
    {
        ClearPoints();
    }

    /// <summary>
    /// Matches a newly ready shape to a point by island_object_id; shapes without an island object
    /// or with no matching point are ignored.
    /// </summary>
    private void OnShapeReady(object sender, ShapeEventArgs e)
    {
        ShapeInstance shape = e.Shape;

        if (shape.IslandObject == null)
        {
            return;
        }

        CommonIslandCapturePointsEntries pointData = _pointDatas.Values.FirstOrDefault(data => data.island_object_id == shape.id);
        if (pointData == null)
        {
            return;
        }

        InitShape(shape, pointData);
    }

    /// <summary>
    /// Runs once per point id, guarded by _circleMaterials. Giving the animation meta the point id
    /// as a string is what lets UpdateShape's SendEvent calls, which pass pointId.ToString(), reach
    /// this shape.
    /// </summary>
    private void InitShape(ShapeInstance shape, CommonIslandCapturePointsEntries pointData)
    {
        if (_circleMaterials.ContainsKey(pointData.id))
        {
            return;
        }

        GameObject go = shape.Transform.gameObject;

        var animMeta = go.GetComponentInChildren<ManualAnimationControlEventsMeta>();
        animMeta.AnimationObjectId = pointData.id.ToString();

        var cpHierarchy = go.GetComponentInChildren<CapturePointHierarchy>();
        GameObject circle = cpHierarchy.CircleGameObject;

        // Reading Renderer.material gives this renderer its own material instance, so tinting one
        // circle leaves the others unchanged.
        Material material = circle.GetComponentInChildren<MeshRenderer>().material;

        Vector3 circleSize = circle.transform.localScale;
        circleSize = new Vector3(pointData.radius * RadiusCoeff, pointData.radius * RadiusCoeff, 1);

        material.DOColor(CircleColors[0], "_TintColor", 1f);
        circle.transform.localScale = circleSize;

        // Colliders are removed from the point shape once it is styled.
        shape.RemoveColliders();

        _circleMaterials.Add(pointData.id, material);
    }

    /// <summary>
    /// Logs an error for each point whose island object has no shape in the ShapeManager's current
    /// list; such points get no circle and UpdateShape will ignore them.
    /// </summary>
    private void ValidateShapes()
    {
        foreach (var pointData in _pointDatas.Values)
        {
            ShapeInstance shape = _shapeManager.Shapes.FirstOrDefault(
                shapeData => shapeData.id == pointData.island_object_id
            );

            if (shape != null)
            {
                InitShape(shape, pointData);
            }
            else
            {
                Log.Error("CapturePointController::ValidateShapes > failure shape: {0}", pointData.island_object_id);
            }
        }
    }

    /// <summary>
    /// Checks every point each frame while the player is spawned. Distances are compared squared on
    /// the horizontal plane, so radius 5 and an offset of (3, 10, 4) gives 9 + 16 = 25, which is
    /// inside.
    /// </summary>
    private void UnityUpdate()
    {
        if (!_myPlayerManager.Spawned)
        {
            return;
        }

        foreach (var pair in _pointTransforms)
        {
            CommonIslandCapturePointsEntries pointData = _pointDatas[pair.Key];

            Vector3 offset = pair.Value.position - _myPlayerManager.model.Position;
            offset.y = 0;
            if (_currentPoint == null)
            {
                // Entering needs the player to be alive; after EnterPoint sets _currentPoint,
                // later points in the same frame go to the else branch and cannot be entered.
                if (!_myPlayerManager.model.IsDead && offset.sqrMagnitude <= pointData.radius * pointData.radius)
                {
                    EnterPoint(pointData);
                }
            }
            else if (_currentPoint.id == pointData.id)
            {
                // Leaving only depends on distance, so a player who dies inside the point remains
                // in it until they move out.
                if (offset.sqrMagnitude > pointData.radius * pointData.radius)
                {
                    ExitPoint(pointData);
                }
            }
        }
    }
}
