/*
 * Keeps two object pools under scene roots, one for battle setup action buttons and one for
 * consumable buttons, both built in Awake from serialized prefabs. Each Get call takes a button
 * from its pool and passes this component's GameObject layer to SetLayerRecursively on the
 * button's transform before returning it. Each Put call hands a button back to its matching pool.
 */
using UnityEngine;
using Dranera.Troopers.Common;

public class BattleSetupActionButtonsPool : MonoBehaviour
{
    [SerializeField]
    private Transform battleSetupActionButtonsPoolRoot;

    [SerializeField]
    private Transform consumableButtonsPoolRoot;

    [SerializeField]
    private UIConsumableButton consumableButtonPrefab;

    [SerializeField]
    private UIBattleSetupActionButton battleSetupActionButton;
    
    /// <summary>
    /// Both pools stay null until Awake runs, so any Get or Put call made before then throws a
    /// NullReferenceException.
    /// </summary>
    private ObjectPool<UIBattleSetupActionButton> battleSetupActionButtonsPool;
    private ObjectPool<UIConsumableButton> consumableButtonsPool;

    private void Awake()
    {
        battleSetupActionButtonsPool = new ObjectPool<UIBattleSetupActionButton>(battleSetupActionButton, battleSetupActionButtonsPoolRoot);
        consumableButtonsPool = new ObjectPool<UIConsumableButton>(consumableButtonPrefab, consumableButtonsPoolRoot);
    }

    public UIConsumableButton GetConsumableButton()
    {
        var button = consumableButtonsPool.GetObject();
        button.transform.SetLayerRecursively(gameObject.layer);
        return button;
    }

    public UIBattleSetupActionButton GetBattleSetupActionButton()
    {
        var button = battleSetupActionButtonsPool.GetObject();
        button.transform.SetLayerRecursively(gameObject.layer);
        return button;
    }

    public void PutBattleSetupActionButton(UIBattleSetupActionButton button)
    {
        battleSetupActionButtonsPool.PutObject(button);
    }

    public void PutConsumableButton(UIConsumableButton button)
    {
        consumableButtonsPool.PutObject(button);
    }
}
