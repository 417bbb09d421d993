/*
 * Each frame, hands an input vector to the sibling TopDownCarController, read from the Horizontal
 * and Vertical axes or, when isUIInput is set, taken from the last SetInput call.
 */
using UnityEngine;

public class CarInputHandler : MonoBehaviour
{
    public int playerNumber = 1;
    public bool isUIInput = false;

    private Vector2 inputVector = Vector2.zero;
    private TopDownCarController topDownCarController;

    void Awake()
    {
        topDownCarController = GetComponent<TopDownCarController>();
    }

    // Update is called once per frame
    void Update()
    {
        //Player Movement

        if (isUIInput == false)
        {
            // While isUIInput is false, the axes overwrite any value set by SetInput every frame.
            inputVector = Vector2.zero;
            inputVector.x = Input.GetAxis("Horizontal");
            inputVector.y = Input.GetAxis("Vertical");
        }


        topDownCarController.SetInputVector(inputVector);

    }

    public void SetInput(Vector2 newInput)
    {
        inputVector = newInput;
    }
}
