# The tests' FTP server: pyftpdlib on 127.0.0.1, one user with full rights on a folder.
# Mono's FtpWebRequest asks SIZE without TYPE I first, which pyftpdlib refuses in ASCII mode,
# so SIZE is answered in binary mode as most servers do.
import sys
from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer

class Handler(FTPHandler):
    def ftp_SIZE(self, path):
        self._current_type = 'i'
        return FTPHandler.ftp_SIZE(self, path)

port, root = int(sys.argv[1]), sys.argv[2]
Handler.authorizer = DummyAuthorizer()
Handler.authorizer.add_user('user', 'secret', root, perm='elradfmwMT')
FTPServer(('127.0.0.1', port), Handler).serve_forever()
