using UnityEngine;

// Picks one of the items at random, each as likely as its weight.
public class ProbCalc2
{
	private string[] m_items;
	private int[] m_weights;

	public ProbCalc2(string[] a_items, int[] a_weights)
	{
		m_items = a_items;
		m_weights = a_weights;
	}

	public string GetNext()
	{
		int total = 0;
		for (int i = 0; i < m_weights.Length; i++)
		{
			total += m_weights[i];
		}

		int pick = Random.Range(0, total);
		for (int i = 0; i < m_items.Length; i++)
		{
			if (pick < m_weights[i])
				return m_items[i];
			pick -= m_weights[i];
		}
		return m_items[m_items.Length - 1];
	}
}
