/*
 * Turns mouse and touch input into puzzle-board actions each frame. With a single pointer the
 * player can pan the board by pressing on its borders, drag a straight line of cells to crash or
 * paint them, tap one cell or a button, or drop an armed bomb on a plus-shaped group of cells; two
 * fingers pan or pinch-zoom instead. Update samples the pointer through InputUpdate, which records
 * the input type, count and state and the object picked when a gesture starts, then dispatches on
 * the finger count. Drag progress lives in static fields: the start and end cells, the previous
 * end cell, the crosshair cell and the drag stage. These persist across frames and are cleared on
 * release, when a second finger lands, or in part by ResetControlState when no input is seen. The
 * board grid and its MakePuzzle owner are fetched when a drag or bomb begins, and the line,
 * crosshair and correction helpers read them, so that fetch has to happen before those helpers
 * run.
 */
using UnityEngine;


/// <summary>
/// Keeps one live component in the static instance field and nearly all input state in static
/// fields. Because that state is static, every instance shares it, and it survives the component
/// being disabled and enabled again.
/// </summary>
public class ManageInputPuzzle : MonoBehaviour
{
    /// <summary>
    /// Set through SetBombState when a bomb is armed. While it is true, the next press or release
    /// over a board cell fires the bomb if that cell or one of its four neighbours is Solid. Firing
    /// the bomb clears this flag.
    /// </summary>
    protected bool BombState = false; //bomb 시작
    /// <summary>
    /// Public so other code can read it. It is reset at the end of every release and on every frame
    /// that has two fingers down.
    /// </summary>
    public bool BombDownState = false;

    /// <summary>
    /// Set in OnEnable and Init and cleared in OnDestroy. OnDisable leaves it set, so a disabled
    /// component can still be reached through it.
    /// </summary>
    public static ManageInputPuzzle instance = null;

    /// <summary>
    /// Length of _inputTouchPos. With a value of 1 only the first finger's position is stored, so
    /// GetInputPosition must be given index 0 for touch input.
    /// </summary>
    private static int _maxTouchCount = 1;

    /// <summary>
    /// Starts as InputNone and becomes InputMouse or InputTouch in InputUpdate. ResetControlState
    /// puts it back to InputNone.
    /// </summary>
    private static InputType _inputType = InputType.InputNone;
    /// <summary>
    /// Down while the button or the single touch is held, and Up on the frame it is released. For
    /// touch only the Began and Ended phases change it, so between those phases it keeps its last
    /// value.
    /// </summary>
    private static InputState _inputState = InputState.None;
    /// <summary>
    /// For touch input this is the raw touch count. For the mouse it is 1 while the button is held
    /// or just released. The release handler and the two-finger handler set it to 0 themselves.
    /// </summary>
    private static int _inputCount = 0;
    /// <summary>
    /// Mouse position in screen pixels, taken on the last frame the button was held or released.
    /// </summary>
    private static Vector3 _inputMousePos;
    /// <summary>
    /// Stored finger positions, one per slot up to _maxTouchCount. Pinch code reads the touches
    /// directly rather than using this array.
    /// </summary>
    private static Vector2[] _inputTouchPos = new Vector2[_maxTouchCount];
    /// <summary>
    /// Pointer position from the previous Down frame, used to work out the per-frame delta.
    /// Vector2.zero means there is no previous sample; it is set that way on release and on reset.
    /// </summary>
    private static Vector2 _inputTouchPrevPos;
	/// <summary>
	/// Largest finger count seen since the last idle frame. ResetControlState sets it back to 0.
	/// </summary>
	private static int _maxInputCount = 0;

    /// <summary>
    /// This frame's pointer movement in pixels. movePuzzle receives it while the board is panned
    /// from a border.
    /// </summary>
    private static Vector2 _distPos = Vector2.zero;
    /// <summary>
    /// Running total of the pointer's path length over the current gesture.
    /// </summary>
    private static float _dist = 0.0f;
	/// <summary>
	/// Finger distance saved on the first moving pinch frame. A value of 0 means no baseline has
	/// been saved yet.
	/// </summary>
	private static float _distTouch = 0.0f;
    /// <summary>
    /// Cache behind _minDist. A value of 0 means it has not been computed yet.
    /// </summary>
    public static float minDist = 0.0f;
    /// <summary>
    /// Drag threshold in pixels, scaled by both screen ratios against the target resolution and
    /// cached on first use. A zero result is worked out again on every read.
    /// </summary>
    public static float _minDist
    {
        get
        {
            if (minDist == 0)
            {
                // Example: a screen twice the target width and twice the target height gives
                // 12*2*2 = 48.
                minDist = 12 * (MyScreen.height / ManageScript.targetResolution_Height * (MyScreen.width / ManageScript.targetResolution_Width));
            }
            return minDist;
        }
    }

	/// <summary>
	/// Cleared on release, when a second finger lands, by ResetControlState, and when the frame
	/// catches a MissingReferenceException.
	/// </summary>
	private GameObject _firstPicking;
	/// <summary>
	/// Becomes true once the pointer leaves the first cell during a press. On release it stops a
	/// tap from firing OnInput on the object under the pointer.
	/// </summary>
	protected bool _isFirstTouchMove = false;
	protected bool _isFirstTouchDown = true;
	/// <summary>
	/// True while the board is being panned, either by one finger from a border or by two fingers.
	/// While it is set, two-finger frames go to movePuzzle and pinch zoom is skipped.
	/// </summary>
	protected bool _isPuzzleMove = false;

	/// <summary>
	/// Object under the pointer at release. The Up branch picks it lazily and clears it when the
	/// release finishes. It is the target of a tap, and of a bomb placed on release.
	/// </summary>
	private GameObject _prevPicking;
	/// <summary>
	/// Object currently under the pressed pointer, refreshed on each Down frame to send hover in
	/// and out events. On release it decides whether the release landed on the board.
	/// </summary>
	private GameObject _overPicking = null;

	/// <summary>
	/// Time of the last release, used for the quick-second-release window. A value of 0 means no
	/// release has happened yet.
	/// </summary>
	private static float _prevTime = 0;
	/// <summary>
	/// Longest gap in seconds between two releases that still counts as a quick second release.
	/// </summary>
	public static  float _minTime = 0.3f;

    /// <summary>
    /// Stages of a line drag. The Line values mark a preview while the pointer moves, and the
    /// Release values apply it. The PaintDelete pair is chosen when the drag starts on a cell that
    /// is already in the Paint state.
    /// </summary>
    public enum eDragState
    {
        /// <summary>
        /// No drag in progress. IsDragOn returns false only for this value.
        /// </summary>
        eDragNone = 0,
        /// <summary>
        /// 칠하기 드래그
        /// </summary>
        eDragLine = 1,
        /// <summary>
        /// 칠하기 릴리즈
        /// </summary>
        eDragRelease = 2,
        /// <summary>
        /// 칠하기 드래그 강제 해제
        /// </summary>
        eDragPaintDeleteLine = 3,
        /// <summary>
        /// 칠하기 릴리즈 강제 해제
        /// </summary>
        eDragPaintDeleteRelease = 4,
        /// <summary>
        /// Number of stage values listed above it.
        /// </summary>
        eDragStateSize = 5,
    }

	/// <summary>
	/// Drag stage shared across frames. It is set when the pointer first leaves the start cell,
	/// switched to its Release value on release, and then returned to eDragNone.
	/// </summary>
	private static eDragState _inputDragState = eDragState.eDragNone;
	/// <summary>
	/// GameObject the drag started on. DragLine compares it with _DragEndBlock to tell a one-cell
	/// press from a real line.
	/// </summary>
	private static GameObject _DragStartBlock = null;
	/// <summary>
	/// Object under the pointer on the current drag frame. It is kept null until the pointer leaves
	/// the first cell.
	/// </summary>
	private static GameObject _DragEndBlock = null;
	/// <summary>
	/// Cell the crosshair was last drawn around. It is kept so the crosshair can be erased before
	/// the next one is drawn, or when the gesture ends.
	/// </summary>
	private static InvokePuzzle _dragCrossHairBeforeBlock = null;
	/// <summary>
	/// Start cell of a preview that has already been drawn. A null value means no preview has been
	/// drawn yet during this drag.
	/// </summary>
	private static InvokePuzzle _dragBeforeStartBlock = null;
	/// <summary>
	/// End cell of the preview drawn on an earlier frame. On the next frame only the cells between
	/// it and the new end are drawn or erased.
	/// </summary>
	private static InvokePuzzle _dragBeforeEndBlock = null;
	/// <summary>
	/// Cell the line ends at when it is released, and the cell that receives OnInput after a
	/// release pass. The bomb code also uses it to hold its target cell.
	/// </summary>
	private static InvokePuzzle _endReleaseBlock = null;
	/// <summary>
	/// Start cell component of the current drag. A null value also marks the first setup frame of a
	/// press.
	/// </summary>
	private static InvokePuzzle _startBlock = null;
	/// <summary>
	/// End cell after touchCorrection has snapped it onto the start cell's row or column.
	/// </summary>
	private static InvokePuzzle _endBlock = null;
	/// <summary>
	/// Board owner fetched from ManageScene when a drag or a bomb starts. The helpers read the grid
	/// size from it.
	/// </summary>
	private static MakePuzzle	scriptMakePuzzle = null;
	/// <summary>
	/// Board grid indexed as [x,y]. It is public and static, and it is refreshed from
	/// scriptMakePuzzle at the same points as that field.
	/// </summary>
	public static MakePuzzle.stPuzzle[,] puzzle = null;


    /// <summary>
    /// Clears the static handle so that a destroyed component is no longer reached through it.
    /// </summary>
    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Leaves instance and all of the static input state as they are.
    /// </summary>
    void OnDisable()
    {
    }

    /// <summary>
    /// Registers this component as the shared instance each time it is enabled, so the most
    /// recently enabled component is the one stored.
    /// </summary>
    void OnEnable()
    {
        instance = this;
    }

    /// <summary>
    /// Arms the bomb for the next press or release on the board.
    /// </summary>
    public void SetBombState()
    {
        BombState = true;
    }
    /// <summary>
    /// Sets the flag directly. Passing false disarms a bomb that has not been used yet.
    /// </summary>
    public void SetBombState(bool isSet)
    {
        BombState = isSet;
    }
    public bool GetBombState()
    {
        return BombState;
    }

    private void SetDragState(eDragState state)
    {
        _inputDragState = state;
    }

    private eDragState GetDragState()
    {
        return _inputDragState;
    }

    /// <summary>
    /// True for every stage other than eDragNone, including the release stages that are set during
    /// the Up frame.
    /// </summary>
    private bool IsDragOn()
    {
        if (eDragState.eDragNone != _inputDragState)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Called from Start. It clears the input state first and then registers this instance.
    /// </summary>
    public void Init()
    {
        ResetControlState();
        instance = this;
    }

    /// <summary>
    /// Returns the input state to idle when no finger or button is seen. It hides the drag length
    /// label and erases the crosshair and the line preview around the last crosshair cell. It
    /// leaves the drag cell fields, the drag stage and _prevPicking alone; the release and
    /// two-finger handlers clear those.
    /// </summary>
    void ResetControlState()
    {
        _inputType = InputType.InputNone;
        _inputState = InputState.None;
        _inputCount = 0;
        _inputMousePos = Vector3.zero;
        for (int i = 0; i < _maxTouchCount; i++)
        {
            _inputTouchPos[i] = Vector2.zero;
        }
        _inputTouchPrevPos = Vector2.zero;
		_maxInputCount = 0;

        _distPos = Vector2.zero;
        _dist = 0;
		_distTouch = 0;
		_overPicking = null;

		_isFirstTouchDown = true;
		_isFirstTouchMove = false;
		if( null!=MakePuzzle.instance && null!=MakePuzzle.instance.formDragLineNumber ) {
			MakePuzzle.instance.formDragLineNumber.gameObject.SetActive(false);
		}
		if( _isPuzzleMove ) {
			_isPuzzleMove = false;
		}
		// Both erase calls run only while a crosshair cell is remembered. They read the board
		// through scriptMakePuzzle and puzzle, which were set when that drag began.
		if( null!=_dragCrossHairBeforeBlock ) {
			DragCrossHairDelete(_dragCrossHairBeforeBlock);
		}
		if( null!=_dragCrossHairBeforeBlock ) {
			DragLineDelete(_dragCrossHairBeforeBlock);
		}
		
		_firstPicking = null;
    }


	/// <summary>
	/// Snaps the current cell onto the row or column of the start cell so a drag always forms a
	/// straight line. Y is flipped against the board height so that angles are measured with y
	/// pointing up.
	/// </summary>
	InvokePuzzle touchCorrection(InvokePuzzle startBlock, InvokePuzzle beforeCorrectBlock ) {
		InvokePuzzle invokePuzzle = null;
		int x, y, comparingX, comparingY;
		int correctX = comparingX = 0;
		int correctY = comparingY = 0;
		float angle = 0;
		int _maxY = scriptMakePuzzle.GetPuzzleSizeY();

		x = startBlock.indexX;
		y = Mathf.Abs(startBlock.indexY - _maxY);
		comparingX = beforeCorrectBlock.indexX;
		comparingY = Mathf.Abs(beforeCorrectBlock.indexY - _maxY);

		// Example: start (2,5) and touch (4,6) on a board with height 9 give dir (-2,1) and an
		// angle of about 153°, so the result is cell (4,5), on the start row.
		float dirX = x - comparingX;
		float dirY = y - comparingY;

		// Angle in degrees of the start cell seen from the touched cell. From -135 to -45 or from
		// 45 to 135 the drag is mostly vertical and keeps the start column; any other angle keeps
		// the start row.
		angle = Mathf.Atan2(dirY, dirX) * 180 / Mathf.PI;

		// Boundary angles fall in the vertical case. For example, dir (1,1) gives exactly 45
		// degrees and keeps the start column.
		if( (angle>=-135 && angle<=-45) || (angle>=45 && angle<=135) ) {
			correctX = startBlock.indexX;
			correctY = beforeCorrectBlock.indexY;
		}
		else {
			correctX = beforeCorrectBlock.indexX;
			correctY = startBlock.indexY;
		}

		// The snapped cell takes one index from each input cell, so it always shares a row or a
		// column with the start. The flipped y values are used only to work out the angle, never
		// for this lookup.
		invokePuzzle = puzzle[correctX,correctY].invokePuzzle.GetComponent<InvokePuzzle>();

		return invokePuzzle;
	}


	/// <summary>
	/// Applies dragState to every cell on the straight line from startBlock to endBlock, walking
	/// outward from the start. On a release it stops at the first cell that cannot be crashed and
	/// returns that cell; otherwise it returns endBlock.
	/// </summary>
	InvokePuzzle DragLine(eDragState dragState, InvokePuzzle startBlock, InvokePuzzle endBlock) {
		// A null end is returned unchanged, and a null start also returns the end, so in either
		// case nothing is marked.
		if( null==startBlock ) {
			return endBlock;
		}
		if( null==endBlock ) {
			return endBlock;
		}

		// x and y hold the start cell's column and row. The column branch reads x and the row
		// branch reads y.
		int x = startBlock.indexX;
		int y = startBlock.indexY;
		InvokePuzzle crashPuzzle = null;

		bool isMinus = false;

		// The test compares the GameObjects held in the static fields, not the cells passed in. A
		// one-cell call made while those fields differ therefore still enters this branch and
		// walks just that one cell.
		if( startBlock.indexX == endBlock.indexX && _DragStartBlock!=_DragEndBlock ) {
			int minY = startBlock.indexY<endBlock.indexY ? startBlock.indexY : endBlock.indexY;
			int maxY = startBlock.indexY>endBlock.indexY ? startBlock.indexY : endBlock.indexY;
			InvokeUI invokeUI = null;

			if( startBlock.indexY>endBlock.indexY ) {
				isMinus = true;
			}
			// The loop walks from the start toward the end, whichever direction that is, so a
			// release stops at the blocking cell nearest the start.
			for( int j=isMinus? maxY:minY; isMinus? (j>=minY):(j<=maxY); ) {
				// The four stages map one to one onto the four cell callbacks. eDragNone matches
				// none of them, so it only walks the cells.
				if( dragState == eDragState.eDragLine ) {
					invokeUI = puzzle[x,j].invokePuzzle.GetComponent<InvokePuzzle>();
					if( null != invokeUI ) {
						invokeUI.OnInputDragLine();
					}
				}
				else if( dragState == eDragState.eDragRelease ) {
					invokeUI = puzzle[x,j].invokePuzzle.GetComponent<InvokePuzzle>();
					if( null != invokeUI ) {
						invokeUI.OnInputDragRelease();
					}
				}
				else if( dragState == eDragState.eDragPaintDeleteLine ) {
					invokeUI = puzzle[x,j].invokePuzzle.GetComponent<InvokePuzzle>();
					if( null != invokeUI ) {
						invokeUI.OnInputDragPaintDeleteLine();
					}
				}
				else if( dragState == eDragState.eDragPaintDeleteRelease ) {
					invokeUI = puzzle[x,j].invokePuzzle.GetComponent<InvokePuzzle>();
					if( null != invokeUI ) {
						invokeUI.OnInputDragPaintDeleteRelease();
					}
				}

				// Only a release under the normal rule is cut short by a cell that cannot be
				// crashed; preview passes and the modified rule mark the whole span.
				if( dragState == eDragState.eDragRelease && null!=MakePuzzle.instance && !ManageScript.isRuleModify && !MakePuzzle.instance.isCrashable(x,j) ) {
					crashPuzzle = puzzle[x,j].invokePuzzle;
					break;
				}
				if( isMinus ) {
					j--;
				}
				else {
					j++;
				}
			}
			// This is recorded even when the walk stopped early, so the OnInput below still goes
			// to the requested end cell.
			_endReleaseBlock = endBlock;

		}
		else if( startBlock.indexY == endBlock.indexY && _DragStartBlock != _DragEndBlock ) {
			// Row case. It works like the column case with x and y swapped. Two cells that share
			// both indices are caught by the column test first.
			int minX = startBlock.indexX<endBlock.indexX ? startBlock.indexX : endBlock.indexX;
			int maxX = startBlock.indexX>endBlock.indexX ? startBlock.indexX : endBlock.indexX;
			InvokeUI invokeUI = null;

			if( startBlock.indexX>endBlock.indexX ) {
				isMinus = true;
			}
			// Example: a start x of 6 and an end x of 3 set isMinus, and the loop visits 6, 5, 4
			// and 3 in that order.
			for( int j=isMinus? maxX : minX; isMinus? j>=minX : j<=maxX; ) {
				if( dragState == eDragState.eDragLine ) {
					invokeUI = puzzle[j,y].invokePuzzle.GetComponent<InvokePuzzle>();
					if( null != invokeUI ) {
						invokeUI.OnInputDragLine();
					}
				}
				else if( dragState == eDragState.eDragRelease ) {
					invokeUI = puzzle[j,y].invokePuzzle.GetComponent<InvokePuzzle>();
					if( null != invokeUI ) {
						invokeUI.OnInputDragRelease();
					}
				}
				else if( dragState == eDragState.eDragPaintDeleteLine ) {
					invokeUI = puzzle[j,y].invokePuzzle.GetComponent<InvokePuzzle>();
					if( null != invokeUI ) {
						invokeUI.OnInputDragPaintDeleteLine();
					}
				}
				else if( dragState == eDragState.eDragPaintDeleteRelease ) {
					invokeUI = puzzle[j,y].invokePuzzle.GetComponent<InvokePuzzle>();
					if( null != invokeUI ) {
						invokeUI.OnInputDragPaintDeleteRelease();
					}
				}

				// As in the column walk, this stop test runs after the cell's callback, so the
				// blocking cell itself still receives the release.
				if( dragState == eDragState.eDragRelease && null!=MakePuzzle.instance && !ManageScript.isRuleModify && !MakePuzzle.instance.isCrashable(j,y) ) {
					crashPuzzle = puzzle[j,y].invokePuzzle;
					break;
				}
				if( isMinus ) {
					j--;
				}
				else {
					j++;
				}
			}
			_endReleaseBlock = endBlock;
		}
		else if( startBlock == endBlock ) {
			// This branch is reached only when the static start and end objects are equal, because
			// equal cells share both indices and would otherwise have matched a branch above.
			if( dragState == eDragState.eDragLine ) {
				startBlock.OnInputDragLine();
			}
			else if( dragState == eDragState.eDragRelease ) {
				startBlock.OnInputDragRelease();
			}
			else if( dragState == eDragState.eDragPaintDeleteLine ) {
				startBlock.OnInputDragPaintDeleteLine();
			}
			else if( dragState == eDragState.eDragPaintDeleteRelease ) {
				startBlock.OnInputDragPaintDeleteRelease();
			}
		}
		else if( _DragStartBlock==_DragEndBlock ) {
			// Different cells while the static start and end objects are equal: nothing is marked,
			// the length label is hidden, and no release target is kept. Cells on no common line
			// leave everything unchanged.
			if( null!=MakePuzzle.instance && null!=MakePuzzle.instance.formDragLineNumber ) {
				MakePuzzle.instance.formDragLineNumber.gameObject.SetActive(false);
			}
			_endReleaseBlock = null;
		}

		// On release the end cell also gets OnInput, after the whole line has been handled.
		if( dragState == eDragState.eDragRelease ) {
			InvokeUI endReleaseBlockUI;
			// _endReleaseBlock was set by a branch above or by Update's preview handling. The
			// single-cell branch leaves it as it was.
			if( null!=_endReleaseBlock ) {
				endReleaseBlockUI = _endReleaseBlock.GetComponent<InvokeUI>();
			}
			else {
				endReleaseBlockUI = null;
			}
			if( null != endReleaseBlockUI ) {
				endReleaseBlockUI.OnInput();
			}
		}

		// Returning the stop cell lets the release handler erase the rest of the line from that
		// cell to the end.
		if( null!=crashPuzzle ) {
			return crashPuzzle;
		}
		return endBlock;
	}
		

	/// <summary>
	/// Highlights the row and column through endBlock, leaving out the cell itself, and colours the
	/// matching hint numbers with the crosshair colour. The loops run to size inclusive.
	/// </summary>
	void DragCrossHair( InvokePuzzle endBlock ) {
		
		int x = endBlock.indexX;
		int y = endBlock.indexY;

		int _maxX = scriptMakePuzzle.GetPuzzleSizeX();
		int _maxY = scriptMakePuzzle.GetPuzzleSizeY();

		// Row pass: visits every cell that shares endBlock's row.
		for( int i=0; i<=_maxX; i++ ) {
			if( i==x ) {
				continue;
			}
			InvokeUI invokeUI = null;

			invokeUI = puzzle[i,y].invokePuzzle.GetComponent<InvokePuzzle>();
			if( null != invokeUI ) {
				invokeUI.OnInputDragCrossHair();
			}
		}

		// Column pass: visits every cell that shares endBlock's column.
		for( int i=0; i<=_maxY; i++ ) {
			if( i==y ) {
				continue;
			}
			InvokeUI invokeUI = null;
			
			invokeUI = puzzle[x,i].invokePuzzle.GetComponent<InvokePuzzle>();
			if( null != invokeUI ) {
				invokeUI.OnInputDragCrossHair();
			}
		}
		
		// Puzzle Number Text Color 바꾸기
		if( null!=MakePuzzle.instance ) {
			// Hint labels are matched by their list position. Entry i of arrFormHintX belongs to
			// column i, and entry i of arrFormHintY belongs to row i.
			for( int i=0; i<MakePuzzle.instance.arrFormHintX.Count; i++ ) {
				Transform puzzleHintX = MakePuzzle.instance.arrFormHintX[i] as Transform;
				// Labels without a TweenColor are skipped. Setting from and to to the same colour
				// and then enabling the tween holds the label at that colour.
				TweenColor tweenColor = puzzleHintX.gameObject.GetComponent<TweenColor>();
				if(null != tweenColor) {
					if( i==x ) {
						tweenColor.from = tweenColor.to = MakePuzzle.colorCrossHair2;	// 십자가 포인터 컬러
					}
					else {
						// Every other column goes back to the background colour of the current
						// mode: the X crash colour in Crash mode, and the paint colour otherwise.
						if( MakeGame.instance.inputType == eGameInputType.Crash ) {
							tweenColor.from = tweenColor.to = MakePuzzle.colorNumBackCrashX;
						}
						else {
							tweenColor.from = tweenColor.to = MakePuzzle.colorNumBackPaint;
						}
					}
					tweenColor.enabled = true;
				}
			}

			for( int i=0; i<MakePuzzle.instance.arrFormHintY.Count; i++ ) {
				Transform puzzleHintY = MakePuzzle.instance.arrFormHintY[i] as Transform;
				TweenColor tweenColor = puzzleHintY.gameObject.GetComponent<TweenColor>();
				if( null != tweenColor) {
					if( i==y ) {
						tweenColor.from = tweenColor.to = MakePuzzle.colorCrossHair2;	// 십자가 포인터 컬러
					}
					else {
						// Rows use the Y crash colour in Crash mode, and the same paint colour as
						// columns otherwise.
						if( MakeGame.instance.inputType == eGameInputType.Crash ) {
							tweenColor.from = tweenColor.to = MakePuzzle.colorNumBackCrashY;
						}
						else {
							tweenColor.from = tweenColor.to = MakePuzzle.colorNumBackPaint;
						}
					}
					tweenColor.enabled = true;
				}
            }
        }
    }


    /// <summary>
    /// 내가 선택한 퍼즐을 다시 흰색으로 칠하는 함수 
    /// </summary>
    /// <param name='startBlock'>
    /// 내가 선택한 퍼즐 
    /// </param>
	void DragCrossHairDelete( InvokePuzzle startBlock ) {

		// Unlike DragCrossHair, both passes here include the centre cell, so that cell is reset
		// once in each pass.
		int x = startBlock.indexX;
		int y = startBlock.indexY;
		
		int _maxX = scriptMakePuzzle.GetPuzzleSizeX();
		int _maxY = scriptMakePuzzle.GetPuzzleSizeY();

		for( int i=0; i<=_maxX; i++ ) {
			InvokeUI invokeUI = null;
			
			invokeUI = puzzle[i,y].invokePuzzle.GetComponent<InvokePuzzle>();
			if( null != invokeUI ) {
				invokeUI.OnInputDragCrossHairDelete();
			}
		}
		
		for( int i=0; i<=_maxY; i++ ) {
			InvokeUI invokeUI = null;
			
			invokeUI = puzzle[x,i].invokePuzzle.GetComponent<InvokePuzzle>();
			if( null != invokeUI ) {
				invokeUI.OnInputDragCrossHairDelete();
			}
		}

		// Puzzle Number Text Color 바꾸기
		if( null!=MakePuzzle.instance ) {
			// Every hint label goes back to its mode colour. This is the same choice DragCrossHair
			// makes for the labels away from the crosshair.
			for( int i=0; i<MakePuzzle.instance.arrFormHintX.Count; i++ ) {
				Transform puzzleHintX = MakePuzzle.instance.arrFormHintX[i] as Transform;
				TweenColor tweenColor = puzzleHintX.gameObject.GetComponent<TweenColor>();
				if(null != tweenColor) {
					if( MakeGame.instance.inputType == eGameInputType.Crash ) {
						tweenColor.from = tweenColor.to = MakePuzzle.colorNumBackCrashX;
					}
					else {
						tweenColor.from = tweenColor.to = MakePuzzle.colorNumBackPaint;
					}
					tweenColor.enabled = true;
				}
			}

			for( int i=0; i<MakePuzzle.instance.arrFormHintY.Count; i++ ) {
				Transform puzzleHintY = MakePuzzle.instance.arrFormHintY[i] as Transform;
				TweenColor tweenColor = puzzleHintY.gameObject.GetComponent<TweenColor>();
				if( null != tweenColor) {
					if( MakeGame.instance.inputType == eGameInputType.Crash ) {
						tweenColor.from = tweenColor.to = MakePuzzle.colorNumBackCrashY;
					}
					else {
						tweenColor.from = tweenColor.to = MakePuzzle.colorNumBackPaint;
					}
					tweenColor.enabled = true;
				}
			}
        }
    }

    /// <summary>
    /// Removes the drag preview between two cells on one row or column. The ends are reordered so
    /// the loop runs upward; only one axis is swapped because the two cells share the other axis.
    /// </summary>
    void DragLineDelete(eDragState dragState, InvokePuzzle startBlock, InvokePuzzle endBlock)
    {
        if (null == startBlock)
        {
            return;
        }
        if (null == endBlock)
        {
            return;
        }

		int startX = startBlock.indexX;
		int startY = startBlock.indexY;

		int endX = endBlock.indexX;
		int endY = endBlock.indexY;

		int temp = 0;
		// Example: a start of (5,2) and an end of (1,2) become 1 and 5, and the row loop below
		// clears x from 1 to 5 on row 2.
		if (startX > endX)
		{
			temp = startX;
			startX = endX;
			endX = temp;
		}

		else if (startY > endY)
		{
			temp = startY;
			startY = endY;
			endY = temp;
		}

        // When both ends are the same cell, only that cell's preview is cleared.
        if (startX == endX && startY == endY)
        {
			InvokeUI invokeUI = null;
            invokeUI = puzzle[startX, startY].invokePuzzle.GetComponent<InvokePuzzle>();
            if (null != invokeUI)
            {
                invokeUI.OnInputDragLineDelete();
            }
        }
        else if (startX != endX)
        {
			// Row span: startY is used for every cell, and it equals endY because both cells lie
			// on one row.
			for (int i = startX; i <= endX; i++)
			{
				InvokeUI invokeUI = null;
				invokeUI = puzzle[i, startY].invokePuzzle.GetComponent<InvokePuzzle>();
				if (null != invokeUI)
				{
					invokeUI.OnInputDragLineDelete();
				}
			}
        }
        else if (startY != endY)
        {
			// Column span: startX is used for every cell, walking from the lower y to the higher
			// y.
			for (int j = startY; j <= endY; j++)
			{
				InvokeUI invokeUI = null;
				invokeUI = puzzle[startX, j].invokePuzzle.GetComponent<InvokePuzzle>();
				if (null != invokeUI)
				{
					invokeUI.OnInputDragLineDelete();
				}
			}
        }
    }


	/// <summary>
	/// Removes the drag preview from the full row and column through startBlock. This is used when
	/// a drag is dropped without knowing its extent.
	/// </summary>
	void DragLineDelete(InvokePuzzle startBlock) {
		
		int x = startBlock.indexX;
		int y = startBlock.indexY;
		
		int _maxX = scriptMakePuzzle.GetPuzzleSizeX();
		int _maxY = scriptMakePuzzle.GetPuzzleSizeY();

		// Any straight line through this cell lies on its row or its column. The preview from the
		// drag start to this cell is therefore cleared completely, even without knowing which way
		// the line ran.
		for( int i=0; i<=_maxX; i++ ) {
			InvokeUI invokeUI = null;
			
			invokeUI = puzzle[i,y].invokePuzzle.GetComponent<InvokePuzzle>();
			if( null != invokeUI ) {
				invokeUI.OnInputDragLineDelete();
			}
		}
		
		for( int i=0; i<=_maxY; i++ ) {
			InvokeUI invokeUI = null;
			
			invokeUI = puzzle[x,i].invokePuzzle.GetComponent<InvokePuzzle>();
			if( null != invokeUI ) {
				invokeUI.OnInputDragLineDelete();
			}
		}
    }


    /// <summary>
    /// These static accessors let other code read the sampled input without going through the
    /// instance.
    /// </summary>
    public static InputType GetInputType()
    {
        return _inputType;
    }

    public static InputState GetInputState()
    {
        return _inputState;
    }

    public static int GetInputCount()
    {
        return _inputCount;
    }

    /// <summary>
    /// Mouse input returns the stored mouse position for any index. Touch input indexes
    /// _inputTouchPos, so only index 0 is in range while _maxTouchCount is 1. Before any input type
    /// is known, it returns zero.
    /// </summary>
    public static Vector3 GetInputPosition(int i)
    {
        if (_inputType == InputType.InputMouse)
        {
            Vector3 pos = _inputMousePos;
            return pos;
        }
        else if (_inputType == InputType.InputTouch)
        {
            // The Vector2 widens to a Vector3 with z set to 0.
            Vector2 pos = _inputTouchPos[i];
            return pos;
        }

        return Vector3.zero;
    }
    
    /// <summary>
    /// Start runs after OnEnable, so Init registers the same instance again and clears the state
    /// before the first Update.
    /// </summary>
    void Start()
    {
        Init();
    }

    /// <summary>
    /// Once the mouse has been seen, input stays in mouse mode and touches are no longer read.
    /// Mouse state is read only while the touch count is 0.
    /// </summary>
    void InputUpdate()
    {
		// The touch count is refreshed only outside mouse mode. In mouse mode _inputCount keeps
		// the last value written to it.
		if (_inputType != InputType.InputMouse)
        {
            _inputCount = Input.touchCount;
        }

		// The mouse is polled when the code is already in mouse mode or when no finger is down.
		// Otherwise the touch branch below runs.
		if (_inputType == InputType.InputMouse || _inputCount == 0)
        {
            // GetMouseButton is true on every frame the button is held, so the state stays Down
            // and the position is updated each frame.
            if (Input.GetMouseButton(0))
            {
                _inputType = InputType.InputMouse;
				// _inputCount is still 0 only on the first held frame of a new gesture, because
				// the lines below set it to 1. Later held frames keep the first pick.
				if (_inputCount == 0)
				{
					// The object under the pointer at the start of a gesture is held in
					// _firstPicking; it decides whether the gesture pans, drags or does nothing.
					_firstPicking = PickingWindow();
				}
				_inputState = InputState.Down;
                _inputCount = 1;
                _inputMousePos = Input.mousePosition;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // GetMouseButtonUp is true for a single frame. It sets Up, and Update handles that
                // as the release.
                _inputType = InputType.InputMouse;
                _inputState = InputState.Up;
                _inputCount = 1;

                _inputMousePos = Input.mousePosition;
                // Clearing the previous position makes the next press start as a new gesture with
                // no pan delta.
                _inputTouchPrevPos = Vector2.zero;
            }
        }
		else if( _inputType != InputType.InputMouse )
        {
            // Touch positions are copied first, and then the single-finger phase decides the
            // state.
            _inputType = InputType.InputTouch;
            for (int i = 0; i < _inputCount; i++)
            {
                // Only _maxTouchCount positions are stored, and larger counts are cut off. Pinch
                // code reads Input.GetTouch directly instead of this array.
                if (i + 1 > _maxTouchCount)
                {
                    break;
                }

                _inputTouchPos[i] = Input.GetTouch(i).position;
            }

            // Phase changes are read only when exactly one finger is down. With two fingers the
            // state is left as it was.
            if (_inputCount == 1)
            {
                // Began picks the object under the finger, just as the first held mouse frame
                // does.
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    _firstPicking = PickingWindow();
                    _inputState = InputState.Down;
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    _inputState = InputState.Up;
                    _inputTouchPrevPos = Vector2.zero;
                }
            }
        }
    }

    /// <summary>
    /// The screen position is converted with the camera tagged UICamera, then a ray cast along +Z
    /// returns the first collider it hits, or null if it hits nothing. For touch input it reads
    /// GetTouch(0), so at least one touch must be active.
    /// </summary>
    GameObject PickingNGUI()
    {
        Vector3 pos;
        if (_inputType == InputType.InputMouse)
        {
            pos = Input.mousePosition;
        }
        else
        {
            pos = Input.GetTouch(0).position;
        }

        UnityEngine.Camera ngui_Camera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
        pos = ngui_Camera.ScreenToWorldPoint(pos);

        RaycastHit ray_hit;

        if(Physics.Raycast(pos, Vector3.forward, out ray_hit))
        {
            return ray_hit.collider.gameObject;
        }

        return null;
    }

    /// <summary>
    /// Moves the drag length label so it follows the pointer while the label is shown. Nothing is
    /// picked or returned.
    /// </summary>
    void PickingWorld()
    {
        Vector3 pos;
        if (_inputType == InputType.InputMouse)
        {
            pos = Input.mousePosition;
        }
        else
        {
            pos = Input.GetTouch(0).position;
        }

        UnityEngine.Vector3 touchPos = pos;
        if ( null!=MakePuzzle.instance && null!=MakePuzzle.instance.formDragLineNumber
            && MakePuzzle.instance.formDragLineNumber.gameObject.activeSelf==true ) {
            
            UIAnchor anchor = MakePuzzle.instance.formDragLineNumber.GetComponent<UIAnchor>();
            // The screen y is turned into a distance from the top and then negated. Example: y =
            // 100 with a MyScreen.height of 800 gives -700.
            touchPos.y = MyScreen.height - touchPos.y;
            touchPos.y *= -1;

            // The offset is then shifted left by one cell width and up by one cell height, both
            // taken from the sprite of cell (0,0).
            touchPos.x -= MakePuzzle.instance.getPuzzle(0,0).nguiSprite.localSize.x;
            touchPos.y += MakePuzzle.instance.getPuzzle(0,0).nguiSprite.localSize.y;

            // The result becomes the anchor's pixel offset in screen pixels.
            anchor.pixelOffset = new UnityEngine.Vector2(touchPos.x, touchPos.y);
        }
    }

    /// <summary>
    /// Main-camera pick used for every board and button hit. The screen point is converted to world
    /// space, and a ray along +Z returns the first collider hit, or null if nothing is hit.
    /// </summary>
    GameObject PickingWindow()
    {
        Vector3 pos;
        if (_inputType == InputType.InputMouse)
        {
            pos = Input.mousePosition;
        }
        else
        {
            pos = Input.GetTouch(0).position;
        }

        pos = Camera.main.ScreenToWorldPoint(pos);

        RaycastHit ray_hit;

        if (Physics.Raycast(pos, Vector3.forward, out ray_hit))
        {
            MyDebug.Log (ray_hit.collider.gameObject);
            return ray_hit.collider.gameObject;
        }

        return null;
    }
	
	/// <summary>
	/// Largest number of fingers seen since the last idle frame.
	/// </summary>
	public int getMaxInputCount() {
		return _maxInputCount;
	}
	
	void Update()
	{
		// No input is handled during a fade or a scene load. The input state is left exactly as it
		// was.
		if( null != AutoFade.Instance && AutoFade.Fading ) {
			return;
		}
		if (ManageScript.isLoadScene)
        {
            return;
        }

        // Input is sampled before the popup checks so that a touch which ends while a popup is
        // open still resets the control state.
        InputUpdate();

		// _maxInputCount holds the largest finger count of the gesture. Single-touch handling runs
		// only while it is 1, so lifting one finger of a pinch never counts as a tap.
		_maxInputCount = Mathf.Max(_maxInputCount, _inputCount);

		if (_inputCount == 0)
		{
			ResetControlState();
		}

		// While a popup or a message box is open, nothing after this point runs: no pick, no drag
		// and no bomb.
		if (PopupManager.Instance.CheckOpenPopup())
		{
			return;
		}

        if (MsgBox.Instance.CheckOpenBox())
        {
            return;
        }

        // Input is sampled a second time on frames that reach the board, and both counts are
        // updated again in the same way.
        InputUpdate();
        _maxInputCount = Mathf.Max(_maxInputCount, _inputCount);

        // With no input the state is reset and the frame ends here, so the block below always sees
        // at least one input.
        if (_inputCount == 0)
        {
            ResetControlState();
            return;
        }

        // Cells can be destroyed mid-gesture, for example on scene change. A
        // MissingReferenceException drops the first pick and leaves the frame instead of breaking
        // the loop.
        try
		{
			if (_inputCount == 0)
			{
				ResetControlState();
			}
			// Down touch one
			else if (_inputCount == 1 && _maxInputCount == 1)
			{
				// Down-frame work runs in this order: move the length label, update the hover, add
				// to the pan distance, then try an armed bomb on the object picked at press. Pan
				// or drag handling further down runs in the same frame.
				if (_inputState == InputState.Down)
				{
					PickingWorld();
					
					// Press Event
					if( null != _overPicking )
					{
						GameObject tempOverPicking = _overPicking;
						
						_overPicking = PickingWindow();
						
						if( _overPicking != tempOverPicking )
						{
							InvokeUI invokeUI = tempOverPicking.GetComponent<InvokeUI>();
							if( null != invokeUI )
							{
								invokeUI.OnInputOut();
							}
						}
					}
					else
					{
						_overPicking = PickingWindow();
						
						if( null != _overPicking )
						{
							InvokeUI invokeUI = _overPicking.GetComponent<InvokeUI>();
							if( null != invokeUI )
							{
								invokeUI.OnInputOver();
							}
						}
					}

					Vector2 inputTouchPos = GetInputPosition(0);
					// A zero previous position marks the first frame of the gesture, so that frame
					// adds no pan distance.
					if( Vector2.zero != _inputTouchPrevPos )
					{
						// Example: a previous position of (100,200) and a current one of (103,196)
						// give a _distPos of (3,-4) and add 5 to _dist.
						_distPos = inputTouchPos - _inputTouchPrevPos;
						_dist += _distPos.magnitude;
					}
					_inputTouchPrevPos = inputTouchPos;

                    // The bomb is tried on the object picked at press, on every Down frame while
                    // BombState is set. Firing clears BombState, so one arming fires the bomb at
                    // most once.
                    if (null != _firstPicking && BombState)
                    {
                        // _endReleaseBlock is borrowed here to hold the target cell. It stays null
                        // when the picked object is not a cell, and then nothing happens.
                        _endReleaseBlock = _firstPicking.gameObject.GetComponent<InvokePuzzle>();
                        int x = 0, y = 0;
                        if (null != _endReleaseBlock)
                        {
                            bool isBombCheck = false;

                            InvokePuzzle puzzle = _endReleaseBlock;
                            x = puzzle.indexX;
                            y = puzzle.indexY;

							// BombIndex.init clamps each neighbour index, so a target on the edge
							// checks one cell more than once instead of reading outside the grid.
							// Example: a target at (0,3) gives (0,3), (0,3), (1,3), (0,2) and
							// (0,4).
							BombIndex[] aryIdxs = new BombIndex[5];
							aryIdxs[0].init(x, y);
							aryIdxs[1].init(x - 1, y);
							aryIdxs[2].init(x + 1, y);
							aryIdxs[3].init(x, y - 1);
							aryIdxs[4].init(x, y + 1); 
							
							// getPuzzle returns the grid entry. A null invokePuzzle on that entry
							// counts as not Solid.
							puzzle = MakePuzzle.instance.getPuzzle(aryIdxs[0].x, aryIdxs[0].y).invokePuzzle;
                            // The bomb is used only if at least one of the five cells is still
                            // Solid; once isBombCheck is set the remaining checks are skipped.
                            if (!isBombCheck)
                            {
                                if (null != puzzle && puzzle.state == ePuzzleState.Solid)
                                {
                                    isBombCheck = true;
                                }
                            }
                            puzzle = MakePuzzle.instance.getPuzzle(aryIdxs[1].x, aryIdxs[1].y).invokePuzzle;
                            if (!isBombCheck)
                            {
                                if (null != puzzle && puzzle.state == ePuzzleState.Solid)
                                {
                                    isBombCheck = true;
                                }
                            }
                            puzzle = MakePuzzle.instance.getPuzzle(aryIdxs[2].x, aryIdxs[2].y).invokePuzzle;
                            if (!isBombCheck)
                            {
                                if (null != puzzle && puzzle.state == ePuzzleState.Solid)
                                {
                                    isBombCheck = true;
                                }
                            }
                            puzzle = MakePuzzle.instance.getPuzzle(aryIdxs[3].x, aryIdxs[3].y).invokePuzzle;
                            if (!isBombCheck)
                            {
                                if (null != puzzle && puzzle.state == ePuzzleState.Solid)
                                {
                                    isBombCheck = true;
                                }
                            }
                            puzzle = MakePuzzle.instance.getPuzzle(aryIdxs[4].x, aryIdxs[4].y).invokePuzzle;
                            if (!isBombCheck)
                            {
                                if (null != puzzle && puzzle.state == ePuzzleState.Solid)
                                {
                                    isBombCheck = true;
                                }
                            }

							// When the bomb fires, a use-item request is sent over the network and
							// the sound plays before any cell is changed.
							if (isBombCheck)
							{
                                // request use bomb
                                networkMain.Instance.net.SendUseItem(13, 1, ManageScript.MyInformation.itemSlot1);
                                ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___use_bomb_01);

                                // The puzzle array is fetched again before indexing, because a
                                // bomb can arrive before any drag has filled the static puzzle
                                // reference.
                                scriptMakePuzzle = ManageScene.m_Instance.m_MakePuzzle;
                                ManageInputPuzzle.puzzle = scriptMakePuzzle.getPuzzleArray();

								puzzle = _endReleaseBlock;
								x = puzzle.indexX;
								y = puzzle.indexY;

								BombIndex[] bIdxs = new BombIndex[5];
								BombIndex[] cIdxs = new BombIndex[5];

								bIdxs[0].init(x, y);
								bIdxs[1].init(x - 1, y);
								bIdxs[2].init(x + 1, y);
								bIdxs[3].init(x, y - 1);
								bIdxs[4].init(x, y + 1); 

                                // For each of the five cells: a cell whose result is Crash and
                                // that is not already Crash or FailCrash is crashed. A cell whose
                                // result is Paint gets OnBomb whatever its current state. Any
                                // other cell is left alone.
                                for (int i = 0; i < 5; i++)
                                {
                                    bool isCheck = true;
									MyDebug.Log("BombIdx : " + i + " " + bIdxs[i].x + " " + bIdxs[i].y);
									puzzle = ManageInputPuzzle.puzzle[bIdxs[i].x, bIdxs[i].y].invokePuzzle;
									MyDebug.Log("BombIdx : " +puzzle);
									// cIdxs records every index seen so far, so a clamped
									// neighbour that collapsed onto an earlier one is skipped and
									// no cell is bombed twice.
									cIdxs[i].init(bIdxs[i].x,bIdxs[i].y);
									// Example: for a target at (0,3), index 1 clamps to (0,3),
									// which equals index 0, so index 1 is skipped.
									for (int j = 0; j <i; j++)
									{
										if (bIdxs[i].x == cIdxs[j].x && bIdxs[i].y == cIdxs[j].y)
										{
											isCheck = false;
										}
									}
									if (!isCheck)
									{
										continue;
									}

									if (null != puzzle)
									{
										if (puzzle.resultState == ePuzzleState.Crash)
										{
											// Cells already in Crash or FailCrash are skipped, so
											// this bomb records no second crash for them.
											if (puzzle.state != ePuzzleState.Crash && puzzle.state != ePuzzleState.FailCrash)
											{
												// The game input type is forced to Crash for the
												// bomb and put back afterwards, so the cell's crash
												// handling runs whatever mode the player is in.
												eGameInputType tempInputType = puzzle.scriptMakeGame.inputType;
												puzzle.scriptMakeGame.inputType = eGameInputType.Crash;

												// Under the modified rule the cell reacts to the
												// bomb before the crash is recorded; otherwise the
												// crash is recorded first. Keep these two orders as
												// they are.
												if (ManageScript.isRuleModify)
												{
													puzzle.OnBomb();

													if (null != MakePuzzle.instance)
													{
														// AddCrash receives the same cell as both ends,
														// which makes a one-cell span.
														MakePuzzle.instance.AddCrash(puzzle, puzzle, true);
													}
												}
												else
												{
													if (null != MakePuzzle.instance)
													{
														MakePuzzle.instance.AddCrash(puzzle, puzzle, true);
													}

													puzzle.OnBomb();
												}

												puzzle.scriptMakeGame.inputType = tempInputType;
											}
										}
										else if (puzzle.resultState == ePuzzleState.Paint)
										{
											puzzle.OnBomb();
										}
									}
                                }

                                // The bomb-select effect is ended once, after all five cells have
                                // been handled.
                                if (null != MakeGame.instance && null != MakeGame.instance.sfxItemBombSelect)
                                {
                                    MakeGame.instance.sfxItemBombSelect.SetEnd();
                                }

                                // BombDownState stays true until release so the rest of this touch
                                // is not taken as a drag or tap on the board.
                                BombState = false;
                                BombDownState = true;

                                // The press path also calls OnPuzzle after the bomb; the release
                                // path does not.
                                MakePuzzle.instance.OnPuzzle();
                            }
                        }
                    }
                }

                // Second Down check: pans the board or drags a line, depending on what was picked
                // at press.
                if (_inputState == InputState.Down)
                {
                    // A press that started on nothing does nothing further during this gesture.
                    if (null == _firstPicking)
                    {
                    }
                    else
                    {
                        // Pressing on a hint-number border, the info panel or the bottom strip
                        // pans the board by this frame's pointer delta.
                        if (null != MakePuzzle.instance &&
                            (_firstPicking.name.Equals("Puzzle Background Number Left") ||
                             _firstPicking.name.Equals("Puzzle Background Number Left Left") ||
                             _firstPicking.name.Equals("Puzzle Background Number Left Top") ||
                             _firstPicking.name.Equals("Puzzle Background Number Left Bottom") ||
                             _firstPicking.name.Equals("Puzzle Background Number Top") ||
                             _firstPicking.name.Equals("Puzzle Background Number Top Right") ||
                             _firstPicking.name.Equals("Puzzle Background Info") ||
                             _firstPicking.name.Equals("BottomPicking")))
                        {
                            if (!_isPuzzleMove)
                            {
                                _isPuzzleMove = true;
                            }

                            // The board moves by this frame's delta only, and the first frame's
                            // delta is zero, so the board follows the pointer one frame at a time.
                            MakePuzzle.instance.movePuzzle(_distPos);
                        }
                        else if (BombState || BombDownState)
                        {

                        }
                        else if (_firstPicking.name.Equals("Puzzle Background Center") ||
                                 _firstPicking.name.Equals("Puzzle Background Center Left") ||
                                 _firstPicking.name.Equals("Puzzle Background Center Top") ||
                                 _firstPicking.name.Equals("Puzzle Background Center Right") ||
                                 _firstPicking.name.Equals("Puzzle Background Center Bottom") ||
                                 _firstPicking.name.Equals("Puzzle Background Number Top RightBottom") ||
                                 _firstPicking.CompareTag("Puzzle"))
                        {
                            // Board background and cells start the line drag here. The hit may be
                            // a non-cell object, which still passes the null check below.
                            _DragEndBlock = PickingWindow();

                            if (null != _DragEndBlock)
                            {
                                // Setup runs until the drag stage is set, so it repeats on every
                                // frame while the pointer stays on the first cell.
                                if (false == IsDragOn())
                                {
                                    // Without initialised game state the whole Update returns
                                    // here, before any drag state changes.
                                    if (null == ManageScript.instance || ManageScript.instance.isInitialize == false)
                                    {
                                        return;
                                    }

                                    // The grid and its owner are fetched fresh for the helpers
                                    // that run below.
                                    scriptMakePuzzle = ManageScene.m_Instance.m_MakePuzzle;
                                    puzzle = scriptMakePuzzle.getPuzzleArray();

                                    // prevStartBlock tells the first setup frame, where it is
                                    // null, apart from later setup frames.
                                    InvokePuzzle prevStartBlock = _startBlock;
                                    // _DragStartBlock is taken from the press pick only while it
                                    // is still null.
                                    if (null == _DragStartBlock)
                                    {
                                        _DragStartBlock = _firstPicking;
                                    }

                                    _startBlock = _DragStartBlock.GetComponent<InvokePuzzle>();
                                    // When the press landed on board background rather than a
                                    // cell, the drag starts from the first cell the pointer
                                    // reaches. Until a cell is reached, the start stays null and
                                    // is tried again on the next frame.
                                    if (null == _startBlock)
                                    {
                                        _startBlock = _DragEndBlock.GetComponent<InvokePuzzle>();

                                        if (null != _startBlock)
                                        {
                                            // From here on the start object is that cell, so a
                                            // later comparison with _DragEndBlock treats the
                                            // pointer as still being on the first cell.
                                            _DragStartBlock = _DragEndBlock;
                                        }
                                        else
                                        {
                                            _DragStartBlock = null;
                                        }
                                    }

                                    // On the first frame that has a start cell, that cell alone is
                                    // marked straight away, but only when its dragState is Solid.
                                    if (null == prevStartBlock && null != _startBlock)
                                    {
                                        eDragState dragState = eDragState.eDragNone;

                                        // A cell that is already painted starts a paint-delete
                                        // drag. Any other state starts a normal line.
                                        if (_startBlock.state == ePuzzleState.Paint)
                                        {
                                            dragState = eDragState.eDragPaintDeleteLine;
                                        }
                                        else
                                        {
                                            dragState = eDragState.eDragLine;
                                        }

                                        if (_startBlock.dragState == ePuzzleState.Solid)
                                        {
                                            DragLine(dragState, _startBlock, _startBlock);
                                        }
                                    }

                                    // A drag starts only after the pointer leaves the first cell.
                                    // Until then _DragEndBlock is cleared so that a plain tap is
                                    // not handled as a line.
                                    if (false == _isFirstTouchMove &&
                                        (_DragStartBlock == _DragEndBlock || (null != _DragEndBlock && null == _DragEndBlock.GetComponent<InvokePuzzle>())))
                                    {
                                        _DragEndBlock = null;
                                    }
                                    else
                                    {
                                        // The first move out of the start cell fixes the stage for
                                        // the rest of the drag, based on the start cell's state at
                                        // that moment.
                                        _isFirstTouchMove = true;
                                        if (_startBlock.state == ePuzzleState.Paint)
                                        {
                                            SetDragState(eDragState.eDragPaintDeleteLine);
                                        }
                                        else
                                        {
                                            SetDragState(eDragState.eDragLine);
                                        }
                                    }
                                }

                                // This runs on the same frame the stage is set, as well as on
                                // every later drag frame.
                                if (IsDragOn())
                                {
                                    // When _DragStartBlock is null both ends are cleared and no
                                    // preview is drawn. A non-cell object under the pointer
                                    // likewise leaves _endBlock null, and the existing preview
                                    // stays as it is.
                                    if (null != _DragStartBlock)
                                    {
                                        _startBlock = _DragStartBlock.GetComponent<InvokePuzzle>();
                                        _endBlock = _DragEndBlock.GetComponent<InvokePuzzle>();
                                    }
                                    else
                                    {
                                        _startBlock = null;
                                        _endBlock = null;
                                    }

                                    if (null != _startBlock && null != _endBlock)
                                    {
                                        // From here on _endBlock is the snapped cell, not
                                        // necessarily the cell under the pointer.
                                        _endBlock = touchCorrection(_startBlock, _endBlock);

                                        // The crosshair is redrawn on every frame, even when the
                                        // end cell has not changed.
                                        if (null != _dragCrossHairBeforeBlock)
                                        {
                                            DragCrossHairDelete(_dragCrossHairBeforeBlock);
                                        }
                                        DragCrossHair(_endBlock);
                                        _dragCrossHairBeforeBlock = _endBlock;


                                        // Each frame the preview is updated only by the difference
                                        // between the previous end cell and the new one, rather
                                        // than redrawn in full.
                                        if (_endBlock != _dragBeforeEndBlock)
                                        {
                                            if (null != MakePuzzle.instance && null != MakePuzzle.instance.formDragLineNumber)
                                            {
                                                // The length label is hidden while the end sits on
                                                // the start, and is shown for any longer line.
                                                if (_startBlock == _endBlock)
                                                {
                                                    MakePuzzle.instance.formDragLineNumber.gameObject.SetActive(false);
                                                }
                                                else
                                                {
                                                    MakePuzzle.instance.formDragLineNumber.gameObject.SetActive(true);

                                                    // The label shows the line length, counting both end
                                                    // cells. For example, cells 3 and 7 on one row give
                                                    // 5.
                                                    MakePuzzle.instance.formDragLineNumber.gameObject.GetComponentInChildren<UILabel>().text =
                                                        string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6322].getString(),
                                                                      Mathf.Max(Mathf.Abs(_startBlock.indexX - _endBlock.indexX),
                                                                                Mathf.Abs(_startBlock.indexY - _endBlock.indexY)) + 1);
                                                }
                                            }
                                            // First draw of this drag: the whole span is previewed
                                            // once, and both ends are remembered.
                                            if (null == _dragBeforeStartBlock && _startBlock != _endBlock)
                                            {
                                                DragLine(GetDragState(), _startBlock, _endBlock);
                                                _dragBeforeStartBlock = _startBlock;
                                                _dragBeforeEndBlock = _endBlock;
                                            }

                                            // 이전 드래그 detail이 이미 찍혀있을 경우 //
                                            else if (null != _dragBeforeStartBlock)
                                            {
                                                // Back on the start cell: the whole previous span is
                                                // cleared, and the next move draws a fresh span
                                                // through the first-draw case above.
                                                if (_startBlock == _endBlock)
                                                {
                                                    DragLineDelete(GetDragState(), _startBlock, _dragBeforeEndBlock);
                                                    _endReleaseBlock = null;
                                                    _dragBeforeStartBlock = null;
                                                }
                                                else if (_dragBeforeEndBlock.indexX != _endBlock.indexX &&
                                                         _dragBeforeEndBlock.indexY != _endBlock.indexY // 가로 세로가 동시에 움직여진 경우
                                                )
                                                {
                                                    // The end moved onto the other axis. The old span is
                                                    // cleared from one cell past the start, which keeps
                                                    // the start marked, and then the new span is drawn.
                                                    // Example: with a start of (3,3), an old end of
                                                    // (6,3) and a new end of (3,1), cells 4 to 6 on row
                                                    // 3 are cleared and the column from (3,2) to (3,1)
                                                    // is drawn.
                                                    if (_startBlock.indexX < _dragBeforeEndBlock.indexX)
                                                    {
                                                        DragLineDelete(GetDragState(), MakePuzzle.instance.getPuzzle(_startBlock.indexX + 1, _startBlock.indexY).invokePuzzle, _dragBeforeEndBlock);
                                                    }
                                                    else if (_startBlock.indexX > _dragBeforeEndBlock.indexX)
                                                    {
                                                        DragLineDelete(GetDragState(), MakePuzzle.instance.getPuzzle(_startBlock.indexX - 1, _startBlock.indexY).invokePuzzle, _dragBeforeEndBlock);
                                                    }
                                                    else if (_startBlock.indexY < _dragBeforeEndBlock.indexY)
                                                    {
                                                        DragLineDelete(GetDragState(), MakePuzzle.instance.getPuzzle(_startBlock.indexX, _startBlock.indexY + 1).invokePuzzle, _dragBeforeEndBlock);
                                                    }
                                                    else
                                                    {
                                                        DragLineDelete(GetDragState(), MakePuzzle.instance.getPuzzle(_startBlock.indexX, _startBlock.indexY - 1).invokePuzzle, _dragBeforeEndBlock);
                                                    }

                                                    // On a row the new span is drawn from the start cell
                                                    // itself. On a column it is drawn from the cell next
                                                    // to the start.
                                                    if (_startBlock.indexX < _endBlock.indexX)
                                                    {
                                                        DragLine(GetDragState(), MakePuzzle.instance.getPuzzle(_startBlock.indexX, _startBlock.indexY).invokePuzzle, _endBlock);
                                                    }
                                                    else if (_startBlock.indexX > _endBlock.indexX)
                                                    {
                                                        DragLine(GetDragState(), MakePuzzle.instance.getPuzzle(_startBlock.indexX, _startBlock.indexY).invokePuzzle, _endBlock);
                                                    }
                                                    else if (_startBlock.indexY < _endBlock.indexY)
                                                    {
                                                        DragLine(GetDragState(), MakePuzzle.instance.getPuzzle(_startBlock.indexX, _startBlock.indexY + 1).invokePuzzle, _endBlock);
                                                    }
                                                    else
                                                    {
                                                        DragLine(GetDragState(), MakePuzzle.instance.getPuzzle(_startBlock.indexX, _startBlock.indexY - 1).invokePuzzle, _endBlock);
                                                    }
                                                }
                                                else if ((_dragBeforeEndBlock.indexX < _startBlock.indexX && _endBlock.indexX > _startBlock.indexX) ||
                                                         (_dragBeforeEndBlock.indexX > _startBlock.indexX && _endBlock.indexX < _startBlock.indexX) ||
                                                         (_dragBeforeEndBlock.indexY < _startBlock.indexY && _endBlock.indexY > _startBlock.indexY) ||
                                                         (_dragBeforeEndBlock.indexY > _startBlock.indexY && _endBlock.indexY < _startBlock.indexY)) // 기준점에서 기존 지점과 반대 쪽으로 터치가 넘어가는 경우
                                                {
                                                    // Crossing over the start on the same axis uses the
                                                    // same clear-then-draw steps as the axis switch.
                                                    // Example: with a start of (5,2), an old end of
                                                    // (8,2) and a new end of (3,2), cells 6 to 8 are
                                                    // cleared and cells 5 down to 3 are drawn.
                                                    if (_startBlock.indexX < _dragBeforeEndBlock.indexX)
                                                    {
                                                        DragLineDelete(GetDragState(), MakePuzzle.instance.getPuzzle(_startBlock.indexX + 1, _startBlock.indexY).invokePuzzle, _dragBeforeEndBlock);
                                                    }
                                                    else if (_startBlock.indexX > _dragBeforeEndBlock.indexX)
                                                    {
                                                        DragLineDelete(GetDragState(), MakePuzzle.instance.getPuzzle(_startBlock.indexX - 1, _startBlock.indexY).invokePuzzle, _dragBeforeEndBlock);
                                                    }
                                                    else if (_startBlock.indexY < _dragBeforeEndBlock.indexY)
                                                    {
                                                        DragLineDelete(GetDragState(), MakePuzzle.instance.getPuzzle(_startBlock.indexX, _startBlock.indexY + 1).invokePuzzle, _dragBeforeEndBlock);
                                                    }
                                                    else
                                                    {
                                                        DragLineDelete(GetDragState(), MakePuzzle.instance.getPuzzle(_startBlock.indexX, _startBlock.indexY - 1).invokePuzzle, _dragBeforeEndBlock);
                                                    }

                                                    if (_startBlock.indexX < _endBlock.indexX)
                                                    {
                                                        DragLine(GetDragState(), MakePuzzle.instance.getPuzzle(_startBlock.indexX, _startBlock.indexY).invokePuzzle, _endBlock);
                                                    }
                                                    else if (_startBlock.indexX > _endBlock.indexX)
                                                    {
                                                        DragLine(GetDragState(), MakePuzzle.instance.getPuzzle(_startBlock.indexX, _startBlock.indexY).invokePuzzle, _endBlock);
                                                    }
                                                    else if (_startBlock.indexY < _endBlock.indexY)
                                                    {
                                                        DragLine(GetDragState(), MakePuzzle.instance.getPuzzle(_startBlock.indexX, _startBlock.indexY + 1).invokePuzzle, _endBlock);
                                                    }
                                                    else
                                                    {
                                                        DragLine(GetDragState(), MakePuzzle.instance.getPuzzle(_startBlock.indexX, _startBlock.indexY - 1).invokePuzzle, _endBlock);
                                                    }
                                                }
                                                else if (_startBlock.indexX < _endBlock.indexX ||
                                                         _startBlock.indexY < _endBlock.indexY)
                                                {
                                                    // Both ends lie on the higher-index side of the
                                                    // start. Moving further out draws only the new cells
                                                    // beyond the old end. Moving back clears from one
                                                    // cell past the new end up to the old end. Example:
                                                    // with a start of (2,2) and an old end of (5,2), a
                                                    // new end of (7,2) draws 6 and 7, and a new end of
                                                    // (4,2) clears 5.
                                                    if (_dragBeforeEndBlock.indexX < _endBlock.indexX)
                                                    {
                                                        DragLine(GetDragState(), MakePuzzle.instance.getPuzzle(_dragBeforeEndBlock.indexX + 1, _dragBeforeEndBlock.indexY).invokePuzzle, _endBlock);
                                                    }
                                                    else if (_dragBeforeEndBlock.indexX > _endBlock.indexX)
                                                    {
                                                        DragLineDelete(GetDragState(), MakePuzzle.instance.getPuzzle(_endBlock.indexX + 1, _endBlock.indexY).invokePuzzle, _dragBeforeEndBlock);
                                                        // Growing the line sets _endReleaseBlock inside
                                                        // DragLine. Shrinking it draws nothing, so the
                                                        // release target is moved back to the new end here.
                                                        _endReleaseBlock = _endBlock;
                                                    }
                                                    else if (_dragBeforeEndBlock.indexY < _endBlock.indexY)
                                                    {
                                                        DragLine(GetDragState(), MakePuzzle.instance.getPuzzle(_dragBeforeEndBlock.indexX, _dragBeforeEndBlock.indexY + 1).invokePuzzle, _endBlock);
                                                    }
                                                    else if (_dragBeforeEndBlock.indexY > _endBlock.indexY)
                                                    {
                                                        DragLineDelete(GetDragState(), MakePuzzle.instance.getPuzzle(_endBlock.indexX, _endBlock.indexY + 1).invokePuzzle, _dragBeforeEndBlock);
                                                        _endReleaseBlock = _endBlock;
                                                    }
                                                }
                                                else if (_startBlock.indexX > _endBlock.indexX ||
                                                         _startBlock.indexY > _endBlock.indexY)
                                                {
                                                    // Mirror of the case above for an end on the
                                                    // lower-index side of the start: moving further out
                                                    // draws, and moving back clears.
                                                    if (_dragBeforeEndBlock.indexX < _endBlock.indexX)
                                                    {
                                                        DragLineDelete(GetDragState(), MakePuzzle.instance.getPuzzle(_endBlock.indexX - 1, _endBlock.indexY).invokePuzzle, _dragBeforeEndBlock);
                                                        _endReleaseBlock = _endBlock;
                                                    }
                                                    else if (_dragBeforeEndBlock.indexX > _endBlock.indexX)
                                                    {
                                                        DragLine(GetDragState(), MakePuzzle.instance.getPuzzle(_dragBeforeEndBlock.indexX - 1, _dragBeforeEndBlock.indexY).invokePuzzle, _endBlock);
                                                    }
                                                    else if (_dragBeforeEndBlock.indexY < _endBlock.indexY)
                                                    {
                                                        DragLineDelete(GetDragState(), MakePuzzle.instance.getPuzzle(_endBlock.indexX, _endBlock.indexY - 1).invokePuzzle, _dragBeforeEndBlock);
                                                        _endReleaseBlock = _endBlock;
                                                    }
                                                    else if (_dragBeforeEndBlock.indexY > _endBlock.indexY)
                                                    {
                                                        DragLine(GetDragState(), MakePuzzle.instance.getPuzzle(_dragBeforeEndBlock.indexX, _dragBeforeEndBlock.indexY - 1).invokePuzzle, _endBlock);
                                                    }
                                                }

                                                // The end is remembered only when it changed, so an
                                                // unchanged end makes no preview calls on the next
                                                // frame.
                                                _dragBeforeEndBlock = _endBlock;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Release order: stop panning, send OnInputOut, pick what is under the pointer,
                // try an armed bomb there, erase the crosshair, then cancel, apply or tap
                // depending on where the release landed, and finally clear all gesture state.
                if (_inputState == InputState.Up)
                {
                    if (_isPuzzleMove)
                    {
                        _isPuzzleMove = false;
                    }

                    // press exit event
                    if (null != _overPicking)
                    {
                        InvokeUI invokeUI = _overPicking.GetComponent<InvokeUI>();
                        if (null != invokeUI)
                        {
                            invokeUI.OnInputOut();
                        }
                    }

                    // Picked once per release and kept until the state is cleared at the end of
                    // this branch.
                    if (_prevPicking == null)
                    {
                        _prevPicking = PickingWindow();
                    }

                    // A bomb on release targets the object under the pointer at release, not the
                    // one picked at press.
                    if (null != _prevPicking && BombState)
                    {
                        _endReleaseBlock = _prevPicking.gameObject.GetComponent<InvokePuzzle>();
                        int x = 0, y = 0;
                        if (null != _endReleaseBlock)
                        {
                            bool isBombCheck = false;

                            InvokePuzzle puzzle = _endReleaseBlock;
                            x = puzzle.indexX;
                            y = puzzle.indexY;

							BombIndex[] aryIdxs = new BombIndex[5];
							aryIdxs[0].init(x, y);
							aryIdxs[1].init(x - 1, y);
							aryIdxs[2].init(x + 1, y);
							aryIdxs[3].init(x, y - 1);
							aryIdxs[4].init(x, y + 1); 

							puzzle = MakePuzzle.instance.getPuzzle(aryIdxs[0].x, aryIdxs[0].y).invokePuzzle;
                            if (!isBombCheck)
                            {
                                if (null != puzzle && puzzle.state == ePuzzleState.Solid)
                                {
                                    isBombCheck = true;
                                }
                            }
							puzzle = MakePuzzle.instance.getPuzzle(aryIdxs[1].x, aryIdxs[1].y).invokePuzzle;
                            if (!isBombCheck)
                            {
                                if (null != puzzle && puzzle.state == ePuzzleState.Solid)
                                {
                                    isBombCheck = true;
                                }
                            }
							puzzle = MakePuzzle.instance.getPuzzle(aryIdxs[2].x, aryIdxs[2].y).invokePuzzle;
                            if (!isBombCheck)
                            {
                                if (null != puzzle && puzzle.state == ePuzzleState.Solid)
                                {
                                    isBombCheck = true;
                                }
                            }
							puzzle = MakePuzzle.instance.getPuzzle(aryIdxs[3].x, aryIdxs[3].y).invokePuzzle;
                            if (!isBombCheck)
                            {
                                if (null != puzzle && puzzle.state == ePuzzleState.Solid)
                                {
                                    isBombCheck = true;
                                }
                            }
							puzzle = MakePuzzle.instance.getPuzzle(aryIdxs[4].x, aryIdxs[4].y).invokePuzzle;
                            if (!isBombCheck)
                            {
                                if (null != puzzle && puzzle.state == ePuzzleState.Solid)
                                {
                                    isBombCheck = true;
                                }
                            }

							// Fires only if at least one of the five clamped cells is Solid.
							// Otherwise BombState stays set and nothing is sent.
							if (isBombCheck)
							{
                                // request use bomb
                                networkMain.Instance.net.SendUseItem(13, 1, ManageScript.MyInformation.itemSlot1);
                                ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___use_bomb_01);

                                scriptMakePuzzle = ManageScene.m_Instance.m_MakePuzzle;
                                ManageInputPuzzle.puzzle = scriptMakePuzzle.getPuzzleArray();

								puzzle = _endReleaseBlock;
								x = puzzle.indexX;
								y = puzzle.indexY;

								BombIndex[] bIdx= new BombIndex[5];
								BombIndex[] cIdx= new BombIndex[5];

								bIdx[0].init(x, y);
								bIdx[1].init(x - 1, y);
								bIdx[2].init(x + 1, y);
								bIdx[3].init(x, y - 1);
								bIdx[4].init(x, y + 1); 

                                // Same per-cell crash and paint rules as the press path, including
                                // the rule-dependent order of OnBomb and AddCrash.
                                for (int i = 0; i < 5; i++)
                                {
                                    bool isCheck = true;
									puzzle = ManageInputPuzzle.puzzle[bIdx[i].x, bIdx[i].y].invokePuzzle;
									// Same duplicate filter as the press path: clamped edge
									// neighbours that equal an earlier index are skipped.
									cIdx[i].init(bIdx[i].x, bIdx[i].y);
									for (int j = 0; j < i; j++)
									{
										if (bIdx[i].x == cIdx[j].x && bIdx[i].y == cIdx[j].y)
										{
											isCheck = false;
										}
									}
									if (!isCheck)
									{
										continue;
									}

									if (null != puzzle)
									{
										if (puzzle.resultState == ePuzzleState.Crash)
										{
											if (puzzle.state != ePuzzleState.Crash && puzzle.state != ePuzzleState.FailCrash)
											{
												eGameInputType tempInputType = puzzle.scriptMakeGame.inputType;
												puzzle.scriptMakeGame.inputType = eGameInputType.Crash;

												if (ManageScript.isRuleModify)
												{
													puzzle.OnBomb();

													if (null != MakePuzzle.instance)
													{
														MakePuzzle.instance.AddCrash(puzzle, puzzle, true);
													}
												}
												else
												{
													if (null != MakePuzzle.instance)
													{
														MakePuzzle.instance.AddCrash(puzzle, puzzle, true);
													}

													puzzle.OnBomb();
												}

												puzzle.scriptMakeGame.inputType = tempInputType;
											}
										}
										else if (puzzle.resultState == ePuzzleState.Paint)
										{
											puzzle.OnBomb();
										}
									}
                                }

                                if (null != MakeGame.instance && null != MakeGame.instance.sfxItemBombSelect)
                                {
                                    MakeGame.instance.sfxItemBombSelect.SetEnd();
                                }

                                // BombState is now false, but BombDownState stays true for the
                                // rest of this release, so the board branch below passes the
                                // release only to item buttons. Unlike the press path, OnPuzzle is
                                // not called here.
                                BombState = false;
                                BombDownState = true;
                            }
                        }
                    }

                    // The crosshair is erased on every release, before the release is classified.
                    if (null != _dragCrossHairBeforeBlock)
                    {
                        DragCrossHairDelete(_dragCrossHairBeforeBlock);
                    }

					// A release over something other than the board or its borders cancels the
					// whole line preview. With no drag, it taps the object under the pointer.
					if( null == _overPicking || 
						(null != _overPicking &&
						    (
								!_overPicking.name.Equals("Puzzle Background Center") &&
						     	!_overPicking.name.Equals("Puzzle Background Center Left") &&
						     	!_overPicking.name.Equals("Puzzle Background Center Top") &&
						     	!_overPicking.name.Equals("Puzzle Background Center Right") &&
						     	!_overPicking.name.Equals("Puzzle Background Center Bottom") &&
						     	!_overPicking.name.Equals("Puzzle Background Number Top RightBottom") &&
						     	!_overPicking.name.Equals("Puzzle Background Number Top Right") &&
						     	!_overPicking.name.Equals("Puzzle Background Number Top") &&
						     	!_overPicking.name.Equals("Puzzle Background Number Left") &&
						     	!_overPicking.name.Equals("Puzzle Background Number Left Left") &&
						     	!_overPicking.name.Equals("Puzzle Background Number Left TopRight") &&
						     	!_overPicking.name.Equals("Puzzle Background Number Left Top") &&
						     	!_overPicking.name.Equals("Puzzle Background Number Left Bottom") &&
						     	!_overPicking.name.Equals("PuzzleBack") &&
						     	!_overPicking.name.Equals("Puzzle Background Info") &&
						     	!_overPicking.name.Equals("Background Bottom Left") &&
						     	!_overPicking.name.Equals("Background Bottom Right") &&
						     	!_overPicking.CompareTag("Puzzle")
							)
					    )
					)
					{
						
                        // Cancel: erase the preview along the crosshair cell's row and column.
                        // With no crosshair, only the preview on the first picked cell is erased.
                        if (null != _dragCrossHairBeforeBlock)
                        {
                            DragLineDelete(_dragCrossHairBeforeBlock);
                        }
						else if( null!=_firstPicking && _firstPicking.CompareTag("Puzzle") )
						{
							InvokePuzzle firstPuzzle = _firstPicking.gameObject.GetComponent<InvokePuzzle>();
							firstPuzzle.OnInputDragLineDelete();
						}

						// A tap on an object outside the board fires only if the pointer never
						// left the first cell during the press.
						if( null!=_overPicking && false==_isFirstTouchMove ) {
							InvokeUI invokeUI = _overPicking.GetComponent<InvokeUI>();
							if( null != invokeUI )
							{
								invokeUI.OnInput();
							}
						}
					}
                    else if (IsDragOn())
                    {
						// Release on the board after a drag. The stage switches to its Release
						// value before DragLine runs, so the cells receive release callbacks
						// instead of preview callbacks.
						if( GetDragState() == eDragState.eDragPaintDeleteLine ) {
							SetDragState(eDragState.eDragPaintDeleteRelease );
						}
						else {
							SetDragState(eDragState.eDragRelease );
						}

						// Both cells must be set. _endReleaseBlock is set once the preview reaches
						// a cell other than the start, so a drag that returns to the start applies
						// nothing.
						if( null!=_startBlock && null!=_endReleaseBlock ) {
							// The order of the crash record and the line pass follows the same
							// rule split as the bomb. If the line was stopped early, the cells
							// between the stop point and the end are reset.
							if( ManageScript.isRuleModify ) {
								InvokePuzzle resultDragEndBlock = DragLine(GetDragState(), _startBlock, _endReleaseBlock);
								if( resultDragEndBlock != _endReleaseBlock ) {
									// Example: a line from 1 to 6 that stopped at 4 on a cell that
									// cannot be crashed returns cell 4, and cells 4 to 6 are then
									// cleared.
									DragLineDelete(GetDragState(), resultDragEndBlock, _endReleaseBlock);
								}
								DragCrossHairDelete(_endReleaseBlock);
								
								// AddCrash is skipped when the static start and end objects are
								// the same.
								if( null!=MakePuzzle.instance && _DragStartBlock!=_DragEndBlock ) {
									MakePuzzle.instance.AddCrash(_startBlock, _endReleaseBlock, true);
								}
							}
							else {
								if( null!=MakePuzzle.instance && _DragStartBlock!=_DragEndBlock) {
									MakePuzzle.instance.AddCrash(_startBlock, _endReleaseBlock, true);
								}
								InvokePuzzle resultDragEndBlock = DragLine(GetDragState(), _startBlock, _endReleaseBlock);
								if( resultDragEndBlock != _endReleaseBlock ) {
									DragLineDelete(GetDragState(), resultDragEndBlock, _endReleaseBlock);
								}
								DragCrossHairDelete(_endReleaseBlock);
							}
						}
					}
					else {
						// Release on the board with no drag. A press that began on a pan border
						// does nothing. An armed or just-fired bomb lets only item buttons
						// respond. Anything else is a one-cell tap.
						if( null != _firstPicking && 
						   (_firstPicking.name.Equals("Puzzle Background Number Left") ||
                            _firstPicking.name.Equals("Puzzle Background Number Left Left") ||
						    _firstPicking.name.Equals("Puzzle Background Number Left Top") ||
						    _firstPicking.name.Equals("Puzzle Background Number Left Bottom") ||
						    _firstPicking.name.Equals("Puzzle Background Number Top") ||
						    _firstPicking.name.Equals("Puzzle Background Number Top Right") ||
						    _firstPicking.name.Equals("Puzzle Background Info") ||
						    _firstPicking.name.Equals("BottomPicking"))
						   ) 
						{
						}	
                        else if (BombState || BombDownState)
                        {
                            if (null != _prevPicking)
                            {
                                // Only these named buttons respond while a bomb is armed or has
                                // just fired.
                                if (_prevPicking.name.Equals("Bomb") ||
                                    _prevPicking.name.Equals("Potion") ||
                                    _prevPicking.name.Equals("Vision") ||
                                    _prevPicking.name.Equals("Pause") ||
                                    _prevPicking.name.Equals("Crash") ||
                                    _prevPicking.name.Equals("Paint"))
                                {
                                    InvokeUI invokeNGUI = null;
                                    invokeNGUI = _prevPicking.GetComponent<InvokeUI>();
                                    if (null != invokeNGUI)
                                    {
                                        invokeNGUI.OnInput();
                                    }
                                }
                            }
                        }
						else {
							// Tap on a cell: the one-cell preview is drawn first, then OnInput and
							// AddCrash run in the rule-dependent order.
							if( null != _prevPicking ) {
                                InvokeUI invokeNGUI = null; 
                                invokeNGUI = _prevPicking.GetComponent<InvokePuzzle> ();
								if( null != invokeNGUI ) {
									eDragState dragState = eDragState.eDragNone;
									if( ((InvokePuzzle)invokeNGUI).state == ePuzzleState.Paint ) {
										dragState = eDragState.eDragPaintDeleteLine;
									}
									else {
										dragState = eDragState.eDragLine;
									}

									DragLine(dragState, (InvokePuzzle)invokeNGUI, (InvokePuzzle)invokeNGUI);

									if( ManageScript.isRuleModify ) {
										invokeNGUI.OnInput();
										
										if( null!=MakePuzzle.instance ) {
											MakePuzzle.instance.AddCrash((InvokePuzzle)invokeNGUI, (InvokePuzzle)invokeNGUI, true);
										}
									}
									else {
										if( null!=MakePuzzle.instance ) {
											MakePuzzle.instance.AddCrash((InvokePuzzle)invokeNGUI, (InvokePuzzle)invokeNGUI, true);
										}
										invokeNGUI.OnInput();
									}
								}
                                else if (null != _DragStartBlock)
                                {
                                    // The release landed on something that is not a cell, but a
                                    // start cell was recorded, so that start cell is tapped
                                    // instead.
                                    invokeNGUI = _DragStartBlock.GetComponent<InvokePuzzle> ();
                                    if( null!=invokeNGUI ) {
                                        eDragState dragState = eDragState.eDragNone;
                                        if( ((InvokePuzzle)invokeNGUI).state == ePuzzleState.Paint ) {
                                            dragState = eDragState.eDragPaintDeleteLine;
                                        }
                                        else {
                                            dragState = eDragState.eDragLine;
                                        }
                                        
                                        DragLine(dragState, (InvokePuzzle)invokeNGUI, (InvokePuzzle)invokeNGUI);
                                        
                                        if( ManageScript.isRuleModify ) {
                                            invokeNGUI.OnInput();
                                            
                                            if( null!=MakePuzzle.instance ) {
                                                MakePuzzle.instance.AddCrash((InvokePuzzle)invokeNGUI, (InvokePuzzle)invokeNGUI, true);
                                            }
                                        }
                                        else {
                                            if( null!=MakePuzzle.instance ) {
                                                MakePuzzle.instance.AddCrash((InvokePuzzle)invokeNGUI, (InvokePuzzle)invokeNGUI, true);
                                            }
                                            invokeNGUI.OnInput();
                                        }
                                    }
                                }
								
								invokeNGUI = _prevPicking.GetComponent<InvokeUI>();
								if( null != invokeNGUI ) {
									invokeNGUI.OnInput();
								}
							}
							else if( null != _DragStartBlock )
							{
								// Nothing was under the pointer at release. The recorded start
								// cell, if there is one, is tapped.
								InvokeUI invokeNGUI = null;
								invokeNGUI = _DragStartBlock.GetComponent<InvokePuzzle>();
								if( null!=invokeNGUI ) {
									eDragState dragState = eDragState.eDragNone;
									if( ((InvokePuzzle)invokeNGUI).state == ePuzzleState.Paint ) {
										dragState = eDragState.eDragPaintDeleteLine;
									}
									else {
										dragState = eDragState.eDragLine;
									}
									
									DragLine(dragState, (InvokePuzzle)invokeNGUI, (InvokePuzzle)invokeNGUI);
									
									if( ManageScript.isRuleModify ) {
										invokeNGUI.OnInput();
										
										if( null!=MakePuzzle.instance ) {
											MakePuzzle.instance.AddCrash((InvokePuzzle)invokeNGUI, (InvokePuzzle)invokeNGUI, true);
										}
									}
									else {
										if( null!=MakePuzzle.instance ) {
											MakePuzzle.instance.AddCrash((InvokePuzzle)invokeNGUI, (InvokePuzzle)invokeNGUI, true);
										}
										invokeNGUI.OnInput();
									}
								}
							}
						}
					}

					// A second release within _minTime of the previous one pushes _prevTime past
					// the window, so a third quick release does not count as another double tap.
					float prevTimeGap = Time.time - _prevTime;
					// Example with a _minTime of 0.3: releases at 10.0 and 10.2 give a gap of 0.2,
					// so _prevTime becomes 11.5. A release at 10.4 then has a negative gap and
					// counts as a fresh first release.
					if (0.0f != _prevTime && 0.0f < prevTimeGap && _minTime >= prevTimeGap) {
						_prevTime = Time.time + _minTime + 1;
					}
					else {
						_prevTime = Time.time;
					}

					// Full reset of the gesture, including the drag fields that ResetControlState
					// leaves alone. With _inputCount at 0, the next frame resets the rest if no
					// new input arrives.
					_isFirstTouchMove = false;
					_isFirstTouchDown = true;
					_isPuzzleMove = false;
					_inputCount = 0;
					_firstPicking = null;
					_prevPicking = null;
					_distPos = Vector2.zero;
					_dist = 0.0f;
					_distTouch = 0.0f;
					_inputDragState = eDragState.eDragNone;
					_DragStartBlock = null;
					_DragEndBlock = null;
					_startBlock = null;
					_endBlock = null;
					_dragCrossHairBeforeBlock = null;
					_dragBeforeStartBlock = null;
					_dragBeforeEndBlock = null;
					_endReleaseBlock = null;
                    BombDownState = false;
                }
            }
			else if( _inputCount == 1 && _maxInputCount != 1 )
			{
				// After a multi-touch gesture one finger may stay down; the pinch baseline is
				// reset so the next pinch saves a new scale.
				_distTouch = 0;
            }
            else if (_inputCount == 2 && _maxInputCount == 2)
            {
				// Two-finger pan starts only when both fingers move more than 15 pixels the same
				// way in one frame; the second finger's delta is then scaled by 4.
				if( _isPuzzleMove )
				{
					// Once panning has started, each frame moves the board by the second finger's
					// movement times 4. It does not go back to zoom until every finger has lifted.
					MakePuzzle.instance.movePuzzle(Input.GetTouch(1).deltaPosition * 4.0f);
				}
				else if( Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved ) 
				{
					float sensitivity = 15.0f;
					// Example: x deltas of 20 and 18 pixels both exceed 15, so panning starts.
					// Deltas of 20 and 10 with little y movement do not start it.
					if (sensitivity < Input.GetTouch(0).deltaPosition.x && sensitivity < Input.GetTouch(1).deltaPosition.x) {
						_isPuzzleMove = true;
					}
					else if (-sensitivity > Input.GetTouch(0).deltaPosition.x && -sensitivity > Input.GetTouch(1).deltaPosition.x) {
						_isPuzzleMove = true;
					}
					else if (sensitivity < Input.GetTouch(0).deltaPosition.y && sensitivity < Input.GetTouch(1).deltaPosition.y) {
						_isPuzzleMove = true;
					}
					else if (-sensitivity > Input.GetTouch(0).deltaPosition.y && -sensitivity > Input.GetTouch(1).deltaPosition.y) {
						_isPuzzleMove = true;
					}
				}

				// A second finger cancels any single-finger drag: the crosshair, the previews and
				// the drag state are cleared before the pan or zoom is handled.
				if( null!=_dragCrossHairBeforeBlock )
				{
					DragCrossHairDelete(_dragCrossHairBeforeBlock);
				}

				if( null!=_dragCrossHairBeforeBlock )
				{
					DragLineDelete(_dragCrossHairBeforeBlock);
				}

				// The start cell's row and column are cleared as well, and clearSFX is called on
				// the board.
				if( null!=_startBlock )
				{
					DragLineDelete(_startBlock);
					
					if( null!=MakePuzzle.instance ) {
						MakePuzzle.instance.clearSFX();
					}
				}
				
				if( null!=MakePuzzle.instance && null!=MakePuzzle.instance.formDragLineNumber ) {
					MakePuzzle.instance.formDragLineNumber.gameObject.SetActive(false);
				}

				_isFirstTouchMove = false;
				_isFirstTouchDown = true;
				// Setting _inputCount to 0 here does not end the gesture, because the next sample
				// reads the touch count again.
				_inputCount = 0;
				_firstPicking = null;
				_prevPicking = null;
				_distPos = Vector2.zero;
				_dist = 0.0f;
				_inputDragState = eDragState.eDragNone;
				_DragStartBlock = null;
				_DragEndBlock = null;
				_startBlock = null;
				_endBlock = null;
				_endReleaseBlock = null;
                BombDownState = false;

				_dragCrossHairBeforeBlock = null;
				_dragBeforeStartBlock = null;
				_dragBeforeEndBlock = null;

                
                // Pinch zoom is used only when no pan has started. The scale at the first pinch
                // distance is saved, and later frames scale by the change in pixels from that
                // distance.
                if (!_isPuzzleMove) {
                    if (Input.GetTouch (0).phase == TouchPhase.Moved || Input.GetTouch (1).phase == TouchPhase.Moved) 
					{
						float distanceNow = Vector2.Distance(Input.GetTouch (0).position, Input.GetTouch (1).position);
						// Example: fingers 200 pixels apart on the first moving frame save 200 and
						// the current scale. At 260 pixels scalePuzzle then receives +60, and at
						// 150 it receives -50.
						if( 0.0f == _distTouch ) {
							_distTouch = distanceNow;
							MakePuzzle.instance.saveCurScale();
						}
						else if( distanceNow != _distTouch )
						{
							MakePuzzle.instance.scalePuzzle((distanceNow -_distTouch), false);
						}
					}
				}
            }
        }
		catch (MissingReferenceException ex)
		{
			// Only MissingReferenceException is caught here. Other exceptions are not handled by
			// this block.
			MyDebug.LogWarning("ManageInputPuzzle.Update() - MissingReferenceException " + ex.Message);
			_firstPicking = null;
		}
	}


	/// <summary>
	/// Neighbour index for the bomb's plus-shaped area; init clamps each coordinate into 0..puzzle
	/// size, so an edge cell's out-of-range neighbour becomes a copy of an in-range cell instead of
	/// an out-of-bounds index.
	/// </summary>
	private struct BombIndex
	{
		/// <summary>
		/// Clamped grid coordinates. A value that init has not touched is (0,0).
		/// </summary>
		public int x, y;

		public void init(int _x, int _y)
		{
			// The size is read from the scene's board on every call.
			int _maxX = ManageScene.m_Instance.m_MakePuzzle.GetPuzzleSizeX();
			int _maxY = ManageScene.m_Instance.m_MakePuzzle.GetPuzzleSizeY();

			// Negative indices clamp to 0. Example: x - 1 for a target at x = 0 becomes 0.
			if (_x < 0)
			{
				_x = 0;
			}
			if (_y < 0)
			{
				_y = 0;
			}
			// The upper bound is inclusive (index equal to the size is kept), matching the loops
			// elsewhere that run i<=size; the grid arrays must therefore hold size+1 entries per
			// axis.
			if (_x > _maxX)
			{
				_x = _maxX;
			}
			if (_y > _maxY)
			{
				_y = _maxY;
			}

			x = _x;
			y = _y;
		}

	}


}
