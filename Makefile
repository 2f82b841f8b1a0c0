MCS = mcs -nologo
LIBS = obj/Produire.Core.dll obj/Produire.WinControl.dll obj/utopiat.Control.dll obj/Produire.PGraphics.dll

bin/LRC2EXO_2_4_light.exe: src/MainClass.cs src/PApplication.resx src/LRC2EXO_2_4_light.rdrx bin/utopiat.Host.dll $(LIBS)
	resgen -compile src/PApplication.resx,obj/LRC2EXO_2_4_light.PApplication.resources
	$(MCS) -out:$@ -r:System.Windows.Forms -r:bin/utopiat.Host.dll src/MainClass.cs \
		-resource:obj/LRC2EXO_2_4_light.PApplication.resources -resource:src/LRC2EXO_2_4_light.rdrx

bin/utopiat.Host.dll: stubs/Host.cs
	mkdir -p bin obj
	$(MCS) -t:library -out:$@ -r:System.Windows.Forms $<

obj/Produire.WinControl.dll: stubs/WinControl.cs bin/utopiat.Host.dll
	$(MCS) -t:library -out:$@ -r:bin/utopiat.Host.dll $<

obj/%.dll: stubs/Empty.cs
	$(MCS) -t:library -out:$@ $<

check: bin/LRC2EXO_2_4_light.exe
	xvfb-run -a mono $< a.lrc b.lrc > obj/out.txt
	grep -qxF "$$(cat src/LRC2EXO_2_4_light.rdrx)" obj/out.txt
	grep -qx 'utopiat.Host Produire.Core Produire.WinControl utopiat.Control Produire.PGraphics' obj/out.txt
	grep -qx 'a.lrc b.lrc' obj/out.txt
	@echo '1 passed, 0 failed'

.PHONY: check
