using UnityEngine;

/// <summary>
/// The panel of one cell: its kind (pnd), durability and visual. Below durability 0 a panel that took
/// a hit breaks and the cell becomes a plain tile (panelTypes[GameManager.BASIC]).
/// </summary>
public class BoardPanel
{
	public Board master;
	public PanelDefinition pnd;
	public int durability;
	public GameObject frontPanel;

	public BoardPanel(Board master, PanelDefinition pnd, int durability)
	{
		this.master = master;
		master.panel = this;
		setType(pnd, durability);
	}

	public void setType(PanelDefinition pd)
	{
		setType(pd, durability);
	}

	public void setType(PanelDefinition pd, int durability)
	{
		pnd = pd;
		this.durability = durability;
		// A block over the cell (bee, mouse, stone...) takes the place of its piece.
		if (master.piece != null && pd.isSolid(this) && !pd.isFillable(this))
			master.piece.removePiece();
		master.gm.ShowPanel(this);
		pd.onPanelCreate(this);
		master.gm.BoardChanged();
	}

	public bool isSwitchable()
	{
		return pnd.isSwitchable(this);
	}

	internal void Hit(bool direct)
	{
		PanelDefinition before = pnd;
		if (!(direct ? pnd.gotHit(this) : pnd.splashDamage(this)))
			return;
		BEEUP_Manager bee = frontPanel != null ? frontPanel.GetComponent<BEEUP_Manager>() : null;
		if (bee != null) bee.Damage();
		// a boss's frame shows what it has left, as its frame manager does when it starts
		Transform frame = frontPanel != null && (pnd is MayorPanel || pnd is HeatherPanel) ? frontPanel.transform.Find("Body/Frame") : null;
		if (frame != null) frame.GetComponent<tk2dUIProgressBar>().Value = durability / 14f;
		master.gm.BoardChanged();
		if (pnd == before && durability < 0 && !(pnd is BasicPanel))
			Break();
	}

	// The durability ran out: the kind has its say (goals, effects, its 2x2 body), then the cell is a
	// plain tile unless the kind turned it into something else.
	internal void Break()
	{
		PanelDefinition before = pnd;
		durability = 0;
		before.onPanelDestroy(this);
		master.gm.ReportPanelGoal(before, master.position);
		if (pnd == before)
			setType(master.gm.panelTypes[GameManager.BASIC], 0);
	}
}
