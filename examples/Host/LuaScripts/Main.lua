-- The Lua side's start, for the example: the game's own scripts would preload here.
function Main(ctrl)
	print("Lua Main: the update is done, preloading")
	ctrl:TmpPreloadFinish(1)
end

function OnProgress()
	print("Lua OnProgress: the game started")
	started = true
end
