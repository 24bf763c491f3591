/*
 * Holds a credit balance. retirar subtracts only when the amount is covered and reports success;
 * depositar adds without checks.
 */
using UnityEngine;

public class Wallet {
    private float credits;

    public Wallet(float credits) {
        this.credits = credits;
    }

	public float Credits {
		get {
			return credits;
		}
	}

	public bool retirar(float ammount)
	{
        bool retirado = false;

        // With credits 10, retirar(10) succeeds and leaves 0, while retirar(10.5) returns false.
        if(ammount <= credits)
		{
            credits -= ammount;
			retirado = true;
        }

        return retirado;
	}

	public void depositar(float ammount)
	{
        credits += ammount;
    }
}
