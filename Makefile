K = Version=1.0.0.0, Culture=neutral, PublicKeyToken
P = Produire.WinControl Produire.Crypto Produire.Data.Base
S = $(wildcard src/*.rdrx)

bin/keyname-checker.exe: src/MainClass.cs $(S) obj/keyname-checker.PApplication.resources
	mkdir -p bin
	mcs -out:$@ -r:obj/ProduireCore.dll -r:System.Windows.Forms -resource:obj/keyname-checker.PApplication.resources $(foreach s,$(S),-resource:$(s),$(notdir $(s))) src/MainClass.cs

obj/keyname-checker.PApplication.resources: stubs/*.cs
	mkdir -p obj
	mcs -t:library -out:obj/ProduireCore.dll stubs/ProduireCore.cs
	for n in utopiatHost utopiatControl $(P) Produire.Speech; do mcs -t:library -out:obj/$$n.dll stubs/Plugin.cs; done
	mcs -out:obj/MakeResources.exe stubs/MakeResources.cs
	mono obj/MakeResources.exe $@ utopiatHost obj/utopiatHost.dll utopiatControl obj/utopiatControl.dll ProduireCore obj/ProduireCore.dll \
		$(foreach n,$(P),"$(n), $(K)=cdfd51753ea89a11" obj/$(n).dll) "Produire.Speech, $(K)=null" obj/Produire.Speech.dll

test: bin/keyname-checker.exe
	mcs -out:obj/Tests.exe tests/Tests.cs
	xvfb-run -a mono obj/Tests.exe

run: bin/keyname-checker.exe
	xvfb-run -a mono bin/keyname-checker.exe $(ARGS)

.PHONY: test run
