/*
 * Runs scene changes one at a time from a queue of Next and Prev requests, and keeps a stack of
 * earlier scenes so Prev can reload them. A single instance survives scene loads. In each scene it
 * finds a root object named SceneEventReceiver and calls that object's optional handlers at fixed
 * points. Update peeks a request, and SceneChangeProcessCoroutine then plays the out-transition,
 * updates the stack, dequeues, loads the scene and plays the in-transition. runningRequest holds
 * back the next request until that sequence ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneChanger : MonoBehaviour {

	/// <summary>
	/// One queued scene change. As an NEFramework.AsyncOperation it receives the load progress and
	/// is marked done once loading completes.
	/// </summary>
	private class ChangeRequest : NEFramework.AsyncOperation {

		public enum RequestType {
			Next,
			Prev,
		}

		// ------------------------------------------------

		public RequestType Type { get; private set; }
		public string SceneName { get; private set; }
		public SceneArguments Args { get; private set; }
		/// <summary>
		/// When true, a Next pushes the scene being left onto sceneStack so a later Prev can return
		/// to it.
		/// </summary>
		public bool Stack { get; private set; }
		public SceneTransition Transition { get; private set; }

		public ChangeRequest(RequestType type, string sceneName, SceneArguments args, bool stack, SceneTransition transition) {
			this.Type = type;
			this.SceneName = sceneName;
			this.Args = args;
			this.Stack = stack;
			this.Transition = transition;
		}
	}

	/// <summary>
	/// Stack entry: the request that loaded an earlier scene, kept to replay its name and
	/// arguments, paired with the history that scene produced when it was left.
	/// </summary>
	private class SceneStackNode {

		public SceneHistory History { get; private set; }
		public ChangeRequest Request { get; private set; }

		public SceneStackNode(SceneHistory history, ChangeRequest request) {
			this.History = history;
			this.Request = request;
		}
	}

	// ------------------------------------------------

	private const string GameObjectName = "SceneChanger";
	private const string EventReceiverName = "SceneEventReceiver";

	/// <summary>
	/// Pending requests in call order. The head stays queued while it runs and is dequeued only
	/// after the stack changes, so HasPrev counts it exactly once.
	/// </summary>
	private Queue<ChangeRequest> changeRequestQueue = new Queue<ChangeRequest>();
	private Stack<SceneStackNode> sceneStack = new Stack<SceneStackNode>();

	// 現在のシーンチェンジリクエスト処理中かどうか
	private bool runningRequest = false;

	private SceneHistory currentHistory;
	/// <summary>
	/// This is the request that loaded the present scene. It is null until the first request runs,
	/// and a stacking Next pushes it.
	/// </summary>
	private ChangeRequest currentRequest;
	private SceneArguments currentArgs;
	private SceneTransition currentTransition;

	/// <summary>
	/// Handlers from the current scene's receiver object. Each may be null, and every call site
	/// checks for that.
	/// </summary>
	private ISceneAwakeHandler awakeHandler;
	private ISceneStartHandler startHandler;
	private ISceneEndHandler endHandler;
	private IBeginSceneOutTransitionHandler beginOutTransitionHandler;
	private IFinishSceneOutTransitionHandler finishOutTransitionHandler;
	private IBeginSceneInTransitionHandler beginInTransitionHandler;
	private IFinishSceneInTransitionHandler finishInTransitionHandler;
	private ICreateSceneHistoryHandler createHistoryHandler;
	private ICreateFirstSceneTransitionHandler createFirstSceneTransition;

	private static SceneChanger instance = null;
	/// <summary>
	/// The first access creates the instance. AddComponent runs Awake immediately, which sets
	/// instance before this getter returns.
	/// </summary>
	public static SceneChanger Instance { get { CreateInstance(); return instance; } }

	/// <summary>
	/// インスタンスを作成する。
	/// </summary>
	public static void CreateInstance() {

		// まだ作成されていなければ
		if (instance == null) {
			GameObject go = new GameObject(GameObjectName);
			go.AddComponent<SceneChanger>();
		}
	}

	/// <summary>
	/// インスタンスを破棄する。
	/// </summary>
	public static void DeleteInstance() {

		if (instance != null) {
			// Destroy completes later in the frame, but instance is cleared at once, so the next
			// access builds a fresh object whose Awake assertion passes.
			GameObject.Destroy(instance.gameObject);
			instance = null;
		}
	}

	/// <summary>
	/// シーンチェンジ先を予約します。
	/// 複数Nextメソッドが呼び出された場合、最初に呼び出されたメソッドの内容のみが実行されます。
	/// </summary>
	/// <param name="sceneName">シーン名</param>
	/// <param name="args">シーン引数</param>
	/// <param name="stack">シーンスタック</param>
	/// <param name="transition">シーントランジション</param>
	public void Next(string sceneName, SceneArguments args = null, bool stack = true, SceneTransition transition = null) {

		// トランジションの指定がなければ自動モード
		if (transition == null) {
			// The default is Auto mode with the base SceneTransition. Callers that want a fade
			// pass one in.
			transition = new SceneTransition(SceneTransition.Mode.Auto);
		}

		changeRequestQueue.Enqueue(new ChangeRequest(ChangeRequest.RequestType.Next, sceneName, args, stack, transition));
	}

	/// <summary>
	/// シーンチェンジ先を予約します。
	/// シーンの履歴が無い場合は何も予約しません。
	/// </summary>
	/// <param name="transition">シーントランジション</param>
	public void Prev(SceneTransition transition = null) {

		// The check counts queued requests too, so a Prev queued behind a stacking Next is
		// allowed, while a Prev beyond all history is refused with a logged error.
		if (!HasPrev()) {
			PEDebug.Logger.LogError("戻るシーンがありません。");
			return;
		}

		// トランジションの指定がなければ自動モード
		if (transition == null) {
			transition = new SceneTransition(SceneTransition.Mode.Auto);
		}

		// A Prev carries no name, arguments or stacking flag. Update takes the target from the top
		// of sceneStack.
		changeRequestQueue.Enqueue(new ChangeRequest(ChangeRequest.RequestType.Prev, null, null, false, transition));
	}

	/// <summary>
	/// 前のシーンがあるかどうかを取得します。
	/// </summary>
	/// <returns>前のシーンがある場合は true</returns>
	public bool HasPrev() {

		// enqueueされているリクエストを考慮した履歴の合計を取る
		int historyCount = sceneStack.Count;
		// Example: sceneStack holds 1 node and the queue has a stacking Next, then Prev, then
		// Prev. The count goes 1, 2, 1, 0, so the result is false.
		foreach (var request in changeRequestQueue) {
			if (request.Type == ChangeRequest.RequestType.Next && request.Stack) {
				historyCount++;
			}
			else if (request.Type == ChangeRequest.RequestType.Prev) {
				// Next with stack false neither pushes nor pops.
				historyCount--;
				PEDebug.Test.Assert(historyCount >= 0, "スタック数よりもPrev数の方が多くなっています。");
			}
		}

		return 0 < historyCount;
	}

	/// <summary>
	/// シーンスタックをクリアします。
	/// </summary>
	public void ClearStack() {

		// The stack is cleared at once, not through the queue. Callers follow this with Next(...,
		// false) so the target scene starts with no way back.
		sceneStack.Clear();
	}


	private void RegisterEventReceiver() {
		
		// ゲームオブジェクト名が固定ならFIndを使わなくても良い
		GameObject obj = GameObject.Find("/" + EventReceiverName);
		// The object is looked up by name at root level. If none exists, every handler field keeps
		// its previous value.
		if (obj != null) {
			awakeHandler				= obj.GetComponent<ISceneAwakeHandler>();
			startHandler				= obj.GetComponent<ISceneStartHandler>();
			endHandler					= obj.GetComponent<ISceneEndHandler>();
			beginOutTransitionHandler	= obj.GetComponent<IBeginSceneOutTransitionHandler>();
			finishOutTransitionHandler	= obj.GetComponent<IFinishSceneOutTransitionHandler>();
			beginInTransitionHandler	= obj.GetComponent<IBeginSceneInTransitionHandler>();
			finishInTransitionHandler	= obj.GetComponent<IFinishSceneInTransitionHandler>();
			createHistoryHandler		= obj.GetComponent<ICreateSceneHistoryHandler>();
			createFirstSceneTransition  = obj.GetComponent<ICreateFirstSceneTransitionHandler>();
		}
	}


	// Monobehaviourから継承
	void Awake() {

		// インスタンスは最初のシーンから一つだけ存在します。
		PEDebug.Test.Assert(instance == null, "SceneChangerのインスタンスを複数作ろうとしました。");

		// 初回起動時は登録して、以降はないものを使う
		if (instance == null) {
			// DontDestroyOnLoad keeps this object and its running coroutines alive across
			// LoadLevelAsync.
			DontDestroyOnLoad(gameObject);
            gameObject.name = GameObjectName;
			instance = this;
		}

		// シーンごとのゲームオブジェクトから、シーンイベント受信するコンポーネントを取得する
		RegisterEventReceiver();

		// The first scene was not loaded by a request, so its transition comes from its own
		// receiver, with an Auto fade as the fallback.
		SceneTransition transition;
		if (createFirstSceneTransition != null) {
			transition = createFirstSceneTransition.CreateFirstSceneTransition();
		}
		else {
			transition = new FadeSceneTransition(SceneTransition.Mode.Auto);
		}

		if (awakeHandler != null) {
			// Args and history are null because the first scene has no request and no previous
			// scene.
			awakeHandler.SceneAwake(null, null, transition);
		}
		// This is set before the coroutine starts, so a Next issued from SceneAwake or SceneStart
		// waits in the queue until the first in-transition ends.
		runningRequest = true;
		StartCoroutine(SceneInitProcessCoroutine(transition));
	}

	// Monobehaviourから継承
	void Update () {

		// リクエストがあるならリクエスト処理を開始する
		if (!runningRequest && 0 < changeRequestQueue.Count) {

			// Peek, not Dequeue, keeps the request visible to HasPrev until
			// SceneChangeProcessCoroutine updates the stack.
			ChangeRequest changeRequest = changeRequestQueue.Peek();

			SceneStackNode stackNode = null;

			// 以下処理中にconroutineを呼ぶ場合を考慮しrunningRequestは外で行う
			// ここに下の行を書くのではない
			runningRequest = true;

			switch(changeRequest.Type) {

			case ChangeRequest.RequestType.Next:

				// シーンスタックが有効なら
				if (changeRequest.Stack) {

					SceneHistory history = null;

					// 今のシーンの情報があれば取得する
					if (createHistoryHandler != null) {
						history = createHistoryHandler.CreateHistory();
					}

					// currentRequestがnullだった場合はシーン名を記録しておく
					if (currentRequest == null) {
						// The first scene was opened without a request, so one is built from the
						// loaded level name with no arguments. This lets Prev reload that scene.
						currentRequest = new ChangeRequest(ChangeRequest.RequestType.Next, Application.loadedLevelName, null, false, null);
					}

					// The node pairs the request that loaded the scene being left with that
					// scene's history. It is pushed only after the out-transition.
					stackNode = new SceneStackNode(history, currentRequest);
				}

				currentArgs = changeRequest.Args;
				currentRequest = changeRequest;
				// 新しいシーンに前のPrevの履歴を渡さない
				currentHistory = null;

				break;

			// Prevなので新しい値を参照する必要はない
			case ChangeRequest.RequestType.Prev:

				// ここ時点でスタックどころかキューにも無ければならない。（エラー状態）
				SceneStackNode node = sceneStack.Peek();
					// The node is only read here. It is popped after the out-transition, so the
					// scene name used below comes from node.Request.
					currentHistory = node.History;
					currentRequest = node.Request;
					currentArgs = node.Request.Args;
					break;
			}

			// Kept for OnLevelWasLoaded, which hands this same transition object to the new
			// scene's SceneAwake.
			currentTransition = changeRequest.Transition;

			// For Next the scene name is the new request's own. For Prev it is the stored
			// request's name, set just above.
			StartCoroutine(SceneChangeProcessCoroutine(changeRequest.Type, currentRequest.SceneName, stackNode, changeRequest, changeRequest.Transition));
		}
	}


	void OnLevelWasLoaded(int level) {
		Debug.Log("Scene start!");

		// Re-finding the receiver after each load means the later SceneStart and in-transition
		// calls in SceneChangeProcessCoroutine reach the new scene's handlers.
		RegisterEventReceiver();

		if (awakeHandler != null) {
			awakeHandler.SceneAwake(currentArgs, currentHistory, currentTransition);
		}
	}

	private IEnumerator OutTransitionProcessCoroutine(SceneTransition transition) {

		if (beginOutTransitionHandler != null) {
			beginOutTransitionHandler.BeginOutTransition();
		}

		transition.BeginOut();

		// UpdateOut is polled once per frame until it reports that the out-transition is finished.
		while (!transition.UpdateOut()) {
			yield return null;
		}

		// In Manual mode Pause is then set true, which holds InTransitionProcessCoroutine until
		// scene code clears it. The Home receiver does this once its controller is initialized.
		transition.FinishOut();

		// 切り替え進行具合をアプリケーションに任せる場合
		if (transition.PresentMode == SceneTransition.Mode.Manual) {

			// シーンチェンジ処理を一時止める
			transition.Pause = true;
		}

		if (finishOutTransitionHandler != null) {
			finishOutTransitionHandler.FinishOutTransition();
		}

		// SceneEnd is the last call for the old scene: after the screen is covered and before the
		// stack changes and the load starts.
		if (endHandler != null) {
			endHandler.SceneEnd();
		}
	}

	private IEnumerator InTransitionProcessCoroutine(SceneTransition transition) {

		// 切り替え進行具合をアプリケーションに任せる場合
		while (transition.Pause) {
			// SceneTransitionが再生を再会するまで待機
			yield return null;
		}

		if (beginInTransitionHandler != null) {
			beginInTransitionHandler.BeginInTransition();
		}

		// This mirrors the out-transition: BeginIn, then UpdateIn each frame until it returns
		// true, then FinishIn.
		transition.BeginIn();
		while (!transition.UpdateIn()) {
			yield return null;
		}

		transition.FinishIn();

		if (finishInTransitionHandler != null) {
			finishInTransitionHandler.FinishInTransition();
		}
	}

	/// <summary>
	/// Start-up counterpart of SceneChangeProcessCoroutine: there is no out-transition or load,
	/// only SceneStart and the in-transition.
	/// </summary>
	private IEnumerator SceneInitProcessCoroutine(SceneTransition transition) {

		if (startHandler != null) {
			startHandler.SceneStart();
		}

		yield return StartCoroutine(InTransitionProcessCoroutine(transition));
		// Clearing the flag lets Update take the first queued request.
		runningRequest = false;
	}

	private IEnumerator SceneChangeProcessCoroutine(ChangeRequest.RequestType requestType, string sceneName, SceneStackNode stackNode, NEFramework.AsyncOperation chReqOpe, SceneTransition transition) {

		// The out-transition runs to completion before any stack or queue change, so the request
		// stays counted through the queue until then.
		yield return StartCoroutine(OutTransitionProcessCoroutine(transition));

		// ここでスタック積むのは遅かったら次の情報入れられないから
		if (stackNode != null) {
			sceneStack.Push(stackNode);
		}
		else if (requestType == ChangeRequest.RequestType.Prev) {
			// この処理で初めてスタックから履歴を取る（キャンセル対策）
			sceneStack.Pop();
		}

		// 履歴を全部作り終わってから
		changeRequestQueue.Dequeue();

		AsyncOperation ope = Application.LoadLevelAsync(sceneName);
		// Load progress is forwarded to the request every frame until isDone, and Done is reported
		// before the new scene's SceneStart.
		while (!ope.isDone) {
			yield return null;
			chReqOpe.UpdateProgress(ope.progress);
		}

		chReqOpe.Done();

		if (startHandler != null) {
			startHandler.SceneStart();
		}

		yield return StartCoroutine(InTransitionProcessCoroutine(transition));
		// Only here, after the in-transition, may the next queued request start.
		runningRequest = false;
	}
}
