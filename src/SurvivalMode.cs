using UnityEngine;

public partial class SurvivalMode : MonoBehaviour, ISinglePlayerGameMode
{
}
