/*
 * Button that, when pressed, scrolls the level-choice camera to the ride position.
 */
using UnityEngine;

public class MenuChooseButtonToRide : AbstractButton
{
    [SerializeField] private MenuChooseCameraSwype _cameraController;

    protected override void ButtonAction()
    {
        _cameraController.GoToRide();
    }
}
