/*
 * Computes, from node 0 of a square weight matrix, a distance to each node and a path string built
 * by joining node IDs. DijkstraInit copies the matrix, seeds the arrays, then runs DijkstraSolving
 * rank-1 times, and each pass settles one more node.
 */
using UnityEngine;
using System.Collections.Generic;

public class Dijkstra : MonoBehaviour {

	private int rank;		//arr의 rank
	private int[,] L;
	private int[] C;
	private int[] D;

	private List<string> pathResultCollection;
	private string[] IDArray;

    private int parent;
    private int trank;

	public static Dijkstra Instance;

	void Awake() {
		Instance = this;
	}

	void Start () {

	}

	public List<string> DijkstraInit(int paramRank, int[,] paramArray, string[] ids)
	{
		L = new int[paramRank, paramRank];
		C = new int[paramRank];
		D = new int[paramRank];

		IDArray = ids;

		rank = paramRank;

		pathResultCollection = new List<string>();
		for(int i = 0; i<rank; i++)
		{
			pathResultCollection.Add(IDArray[i]);
		}

		parent = 0;

		for(int i = 0; i<rank; i++) {
			for(int j = 0; j<rank; j++) {
				L[i,j] = paramArray[i,j];
			}
		}

		for(int i = 0; i<rank; i++) {
			C[i] = i;
		}

		// C marks settled nodes with -1. Node 0 is the source, so it starts settled, and each D[i]
		// starts as the direct edge weight from node 0.
		C[0] = -1;

		for(int i = 1; i<rank; i++) {
			D[i] = L[0,i];
		}
    
		trank = 1;

		while(trank < rank)
		{
			DijkstraSolving();
			trank++;
		}

		return pathResultCollection;
	}

	public void DijkstraSolving()
	{
		int j = 0;
		int min = int.MaxValue;
		int l = 0;
    
		while(j < rank)
		{
			if(C[j] != -1) {
				// Only positive tentative distances are candidates, so a D of 0 or below is never
				// picked. If nothing qualifies, l and parent stay 0.
				if(D[j]>0 && D[j]<min) {
					min = D[j];
					l = j;
                
					parent = j;
				}
			}
			j++;
		}
		C[l] = -1;

		for(j = 0; j<rank; j++) 
		{
			// A negative weight in L is treated as no edge.
			if(L[l, j] < 0)
				continue;

			if(D[j]<0) {
				D[j] = min + L[l, j];
				// The new path is the node's own string followed by the path of the node just
				// settled.
				pathResultCollection[j] = pathResultCollection[j] + pathResultCollection[parent];
			}
			else if(D[l]+L[l, j]<D[j]) {
				D[j] = min + L[l, j];
				pathResultCollection[j] = IDArray[j] + pathResultCollection[parent];
			}
		}
	}
}
