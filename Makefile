# make: builds the site, the installer library and the stand-ins; make test: runs the tests;
# make run: starts the site on http://127.0.0.1:$(PORT)/ (see README.md).
XBUILD = xbuild /nologo /verbosity:quiet

all:
	$(XBUILD) stubs/installutil/installutil.csproj
	$(XBUILD) InstallerLibrary/InstallerLibrary.csproj
	$(XBUILD) pdnet/pdnet.csproj

test: all
	$(XBUILD) tests/tests.csproj
	cd tests && nunit-console -nologo bin/tests.dll

run: all
	./start.sh

.PHONY: all test run
