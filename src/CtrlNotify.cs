/*
 * Relays a stored button ID to the owning control's btnNotified, and does nothing when there is no
 * owner.
 */
using UnityEngine;

public class CtrlNotify {
	public int btnID;
	
	private Ctrl parentCtrl;
	
	public CtrlNotify(Ctrl ctrl, int id) {
		this.parentCtrl = ctrl;
		this.btnID = id;
	}
	
	public void ctrlNotified() {
		if (this.parentCtrl != null) {
			this.parentCtrl.btnNotified(btnID);
		}
	}
}
