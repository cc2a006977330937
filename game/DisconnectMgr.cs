/// <summary>
/// Holds one shared disconnect flag in a lazily created singleton; Init clears it, and the property
/// reads or sets it.
/// </summary>
public class DisconnectMgr {
	static DisconnectMgr _inst;
	bool _disconnectFlag;
	private DisconnectMgr() {

	}

	public static DisconnectMgr Inst {
		get {
			if (_inst == null) {
				_inst = new DisconnectMgr();
			}
			return _inst;
		}
	}

	public void Init () {
		_disconnectFlag = false;
	}

	public bool DisconnectFlag {
		get {
			return _disconnectFlag;
		}
		set {
			_disconnectFlag = value;
		}
	}
}
