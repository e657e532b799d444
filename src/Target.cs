using UnityEngine;

/// <summary>
/// The target on the range, kept as GameShare.CurTarget: Jianba, AnimalJianba and SpecialJianba
/// are Targets.
/// </summary>
public class Target : MonoBehaviour
{
}
