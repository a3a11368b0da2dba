/*
 * Plays a visual effect at board positions whenever a chosen item is used. Start marks the
 * instance valid and registers one listener on the item event selected by _event, the listener
 * kind matching what that event reports: one position, two, a list, or none. When it fires, the
 * listener turns the reported positions into world points according to _positioning and calls
 * PlayFxTrigger once or once per position. Every listener carries IsValid as its condition, and
 * Disable and OnDestroy clear the flag it reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ItemFxInstance : FxInstance {

    /// <summary>
    /// Selects which item's use event Start subscribes to; the four life potion values share one
    /// item event, as do the four energy potion values.
    /// </summary>
    private enum EItemUseEvent {
        MinorLifePotion,
        SmallLifePotion,
        MajorLifePotion,
        FullLifePotion,
        MinorEnergyPotion,
        SmallEnergyPotion,
        MajorEnergyPotion,
        FullEnergyPotion,
        MinorRejuvenation,
        Rejuvenation,
        Armor,
        HeavyArmor,
        Salt,
        VibroAxe,
        Teleporter,
        Replecement,
        OrbitalStrike,
        IceRifle,
        Rage,
        MassRage,
        Chaos,
        LaserSweep,
        TimeMachineFoward,
        TimeMachineSlow,
    }

    /// <summary>
    /// DefaultPos passes no position, RowCenter zeroes x, MedianPosition averages, Position1 and
    /// Position2 pick one reported position, and EachTargetPosition plays once per position;
    /// RowCenter otherwise behaves like EachTargetPosition.
    /// </summary>
    private enum EPositionSystem {
        EachTargetPosition,
        DefaultPos,
        MedianPosition,
        RowCenter,
        Position1,
        Position2,
    }

    [SerializeField] EItemUseEvent _event;
    [SerializeField] EPositionSystem _positioning;

    /// <summary>
    /// Set by Start, cleared by Disable and OnDestroy; read through IsValid as the condition of
    /// every listener this instance registers.
    /// </summary>
    bool _isValid;

    private bool IsValid {
        get {
            return this != null && _isValid;
        }
    }

    private void OnDestroy() {
        _isValid = false;
    }

    /// <summary>
    /// Returns the cell's world point from the board singleton; DefaultPos yields null, and
    /// RowCenter keeps the cell's y and z with x set to 0. Every other mode, including
    /// MedianPosition and Position1 or Position2, returns the cell itself, which is how
    /// single-position events treat them.
    /// </summary>
    private Vector3? CalculatePosition(PiecePosition pos) {
        CBoard board = Guaranteed<CBoard>.Instance;
        Vector3 piecePos = board.GetCellPosition(pos);
        switch (_positioning) {
            case EPositionSystem.DefaultPos:
                return null;
            case EPositionSystem.RowCenter:
                piecePos.x = 0;
                return piecePos;
            default:
                return piecePos;
        }
    }

    /// <summary>
    /// Averages cell positions by dividing each by list.Count before summing, e.g. cells at x 0 and
    /// x 4 give x 2; an empty list skips the loop and returns Vector3.zero, so there is no division
    /// by zero.
    /// </summary>
    private Vector3 CalculatePositionMedian(List<PiecePosition> list) {
        CBoard board = Guaranteed<CBoard>.Instance;
        Vector3 median = Vector3.zero;
        for (int i = 0; i < list.Count; i++) {
            median += board.GetCellPosition(list[i]) / list.Count;
        }
        return median;
    }

    /// <summary>
    /// For events reporting two positions: MedianPosition plays once at their average, Position1 or
    /// Position2 once at that cell, DefaultPos once with no position, and any other mode once per
    /// position.
    /// </summary>
    private IEventTrigger<PiecePosition, PiecePosition> DualPositionTrigger() {
        return new ConditionalEventListener<PiecePosition,PiecePosition>(
            (p1, p2) => {
                if (_positioning == EPositionSystem.MedianPosition) {
                    List<PiecePosition> list = new List<PiecePosition>();
                    list.Add(p1);
                    list.Add(p2);
                    PlayFxTrigger(null, CalculatePositionMedian(list));
                } else if (_positioning == EPositionSystem.Position1) {
                    PlayFxTrigger(null, CalculatePosition(p1));
                } else if (_positioning == EPositionSystem.Position2) {
                    PlayFxTrigger(null, CalculatePosition(p2));
                } else if (_positioning == EPositionSystem.DefaultPos) {
                    PlayFxTrigger(null, null);
                } else {
                    PlayFxTrigger(null, CalculatePosition(p1));
                    PlayFxTrigger(null, CalculatePosition(p2));
                }
            }, () => {
                return IsValid;
            });

    }

    /// <summary>
    /// Single-position events always go through CalculatePosition, so only DefaultPos and RowCenter
    /// change the result.
    /// </summary>
    private IEventTrigger<PiecePosition> OnePositionTrigger() {
        return new ConditionalEventListener<PiecePosition>(
            (pos) => {
                PlayFxTrigger(null, CalculatePosition(pos));
            }, () => {
                return IsValid;
            }
            );
    }

    /// <summary>
    /// Events with no position always play with a null position, whatever _positioning says.
    /// </summary>
    private IEventTrigger DirectUseTrigger() {
        return new ConditionalEventListener(
            () => {
                PlayFxTrigger(null, null);
            }, () => {
                return IsValid;
            }
            );
    }

    /// <summary>
    /// For list events, Position1 needs at least one entry and Position2 at least two, otherwise
    /// nothing plays; MedianPosition on an empty list plays at Vector3.zero, and the per-position
    /// branch plays nothing when the list is empty.
    /// </summary>
    private IEventTrigger<List<PiecePosition>> ListPositionTrigger() {
        return new ConditionalEventListener<List<PiecePosition>>(
            (list) => {
                if (_positioning == EPositionSystem.MedianPosition) {
                    PlayFxTrigger(null, CalculatePositionMedian(list));
                } else if (_positioning == EPositionSystem.Position1) {
                    if (list.Count > 0) {
                        PlayFxTrigger(null, CalculatePosition(list[0]));
                    }
                } else if (_positioning == EPositionSystem.Position2) {
                    if (list.Count > 1) {
                        PlayFxTrigger(null, CalculatePosition(list[1]));
                    }
                } else if (_positioning == EPositionSystem.DefaultPos) {
                    PlayFxTrigger(null, null);
                } else {
                    for (int i = 0; i < list.Count; i++) {
                        PlayFxTrigger(null, CalculatePosition(list[i]));
                    }
                }
            }, () => {
                return IsValid;
            }
            );
    }

    /// <summary>
    /// Only clears the flag; the listeners stay registered, and whether they then fire depends on
    /// how ConditionalEventListener uses the condition.
    /// </summary>
    public void Disable() {
        _isValid = false;
    }

    /// <summary>
    /// Each call registers a fresh listener; Teleporter and Replecement report two positions,
    /// MassRage, Chaos and LaserSweep use OnUsePositions lists, the time machine items report none,
    /// and the rest report one.
    /// </summary>
    public void Start() {
        _isValid = true;
        switch (_event) {
            case EItemUseEvent.MinorLifePotion:
                ItemFactory.LifePotionItem.OnUse.Register(OnePositionTrigger());
                break;
            case EItemUseEvent.SmallLifePotion:
                ItemFactory.LifePotionItem.OnUse.Register(OnePositionTrigger());
                break;
            case EItemUseEvent.MajorLifePotion:
                ItemFactory.LifePotionItem.OnUse.Register(OnePositionTrigger());
                break;
            case EItemUseEvent.FullLifePotion:
                ItemFactory.LifePotionItem.OnUse.Register(OnePositionTrigger());
                break;
            case EItemUseEvent.MinorEnergyPotion:
                ItemFactory.EnergyPotionItem.OnUse.Register(OnePositionTrigger());
                break;
            case EItemUseEvent.SmallEnergyPotion:
                ItemFactory.EnergyPotionItem.OnUse.Register(OnePositionTrigger());
                break;
            case EItemUseEvent.MajorEnergyPotion:
                ItemFactory.EnergyPotionItem.OnUse.Register(OnePositionTrigger());
                break;
            case EItemUseEvent.FullEnergyPotion:
                ItemFactory.EnergyPotionItem.OnUse.Register(OnePositionTrigger());
                break;
            case EItemUseEvent.MinorRejuvenation:
                ItemFactory.MinorRejuvenationItem.OnUse.Register(OnePositionTrigger());
                break;
            case EItemUseEvent.Rejuvenation:
                ItemFactory.RejuvenationItem.OnUse.Register(OnePositionTrigger());
                break;
            case EItemUseEvent.Armor:
                ItemFactory.ArmorItem.OnUse.Register(OnePositionTrigger());
                break;
            case EItemUseEvent.HeavyArmor:
                ItemFactory.HeavyArmorItem.OnUse.Register(OnePositionTrigger());
                break;
            case EItemUseEvent.Salt:
                ItemFactory.SaltItem.OnUse.Register(OnePositionTrigger());
                break;
            case EItemUseEvent.VibroAxe:
                ItemFactory.VibroAxeItem.OnUse.Register(OnePositionTrigger());
                break;
            case EItemUseEvent.Teleporter:
                ItemFactory.TeleporterItem.OnUse.Register(DualPositionTrigger());
                break;
            case EItemUseEvent.Replecement:
                ItemFactory.ReplecementItem.OnUse.Register(DualPositionTrigger());
                break;
            case EItemUseEvent.OrbitalStrike:
                ItemFactory.OrbitalStrikeItem.OnUse.Register(OnePositionTrigger());
                break;
            case EItemUseEvent.IceRifle:
                ItemFactory.IceRifleItem.OnUse.Register(OnePositionTrigger());
                break;
            case EItemUseEvent.Rage:
                ItemFactory.RageItem.OnUse.Register(OnePositionTrigger());
                break;
            case EItemUseEvent.MassRage:
                ItemFactory.MassRageItem.OnUsePositions.Register(ListPositionTrigger());
                break;
            case EItemUseEvent.Chaos:
                ItemFactory.ChaosItem.OnUsePositions.Register(ListPositionTrigger());
                break;
            case EItemUseEvent.LaserSweep:
                ItemFactory.LaserSweepItem.OnUsePositions.Register(ListPositionTrigger());
                break;
            case EItemUseEvent.TimeMachineFoward:
                ItemFactory.TimeMachineFowardItem.OnUse.Register(DirectUseTrigger());
                break;
            case EItemUseEvent.TimeMachineSlow:
                ItemFactory.TimeMachineSlowItem.OnUse.Register(DirectUseTrigger());
                break;
        }
    }
}
